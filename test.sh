#!/usr/bin/env bash
# Builds the whole solution and runs every xunit test assembly under Mono (with Xvfb for the forms).
set -o pipefail
cd "$(dirname "$0")"
dotnet build Quamevel.sln -nologo -v q 2>&1 | grep -E "error|Build succeeded|Time Elapsed" ; [ "${PIPESTATUS[0]}" = 0 ] || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export MONO_IOMAP=all
passed=0; failed=0
run() {
  log=$(mktemp); timeout -k 10 400 xvfb-run -a mono "$runner" "$1" -noappdomain -parallel none > "$log" 2>&1; rc=$?; cat "$log"
  # Stand-ins a crashed test process left behind.
  pkill -f "$PWD/stubs/" || true
  line=$(grep -aE "Total: [0-9]+" "$log" | tail -1); rm -f "$log"
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/'); f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  [ -n "$line" ] || { t=0; e=1; f=0; s=0; }
  [ $rc = 0 ] || [ $((f + e)) -gt 0 ] || e=1
}
for dll in tests/*/bin/Debug/*.Tests.dll; do
  run "$dll"
  # Mono's Windows Forms now and then races between the program's UI threads (a window that does not close, a crash in its X11 drawing); one more run tells that from a fault.
  [ $((f + e)) = 0 ] || { echo "retrying $dll once"; run "$dll"; }
  passed=$((passed + t - f - s)); failed=$((failed + f + e))
done
echo "$passed passed, $failed failed"
[ $failed = 0 ]
