#!/usr/bin/env python3
# Stand-in for the web page that drives the Starter: encrypts a JSON command {Method, Params} the way
# QuamevelStarter.AES_decrypt reads it (AES-256-CBC, PKCS7, key = UTF-8 of the Starter's 32-char literal,
# IV = 16 zero bytes, Base64), with ':' written as '*' (FunctionProxy turns '*' back into ':'), and prints
# the Base64 line. Uses the openssl command.
# Usage: command.py Method [Name=value ...]      e.g. command.py Connection UserID=alice TokenID=tok-alice
#        command.py '{"Method":"AgentCheck","Params":{}}'
#        command.py -            (one JSON command per input line, one Base64 line out for each)
#        command.py --decrypt B64  (shows what a Base64 line holds)
import json, os, subprocess, sys

KEY = os.environ.get("STARTER_AES_KEY", "REPLACE_WITH_32_CHAR_AES_KEY_000").encode("utf-8")


def openssl(data, *extra):
    return subprocess.run(["openssl", "enc", "-aes-256-cbc", "-K", KEY.hex(), "-iv", "00" * 16, "-base64", "-A", *extra],
                          input=data, capture_output=True, check=True).stdout


def encrypt(command_json):
    return openssl(command_json.replace(":", "*").encode("utf-8")).decode("ascii")


def command(args):
    if args[0].lstrip().startswith("{"):
        return args[0]
    params = dict(a.split("=", 1) for a in args[1:])
    return json.dumps({"Method": args[0], "Params": params}, ensure_ascii=False)


if __name__ == "__main__":
    if len(sys.argv) < 2:
        sys.exit(__doc__ or "usage: command.py Method [Name=value ...] | JSON | - | --decrypt B64")
    if sys.argv[1] == "--decrypt":
        print(openssl((sys.argv[2] + "\n").encode("ascii"), "-d").decode("utf-8").replace("*", ":"))
    elif sys.argv[1] == "-":
        for line in sys.stdin:
            if line.strip():
                print(encrypt(line.strip()), flush=True)
    else:
        print(encrypt(command(sys.argv[1:])))
