using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Zalvinor.Quamevel.Library
{
    public static class ProcessUtil
    {
        /// <summary>
        /// 프로그램 또는 URL 실행. useShellExecute 가 true 면 셸로 엽니다 (URL).
        /// </summary>
        public static void ProcessStart(string fileName, bool useShellExecute)
        {
            ProcessStart(fileName, string.Empty, useShellExecute);
        }

        /// <summary>
        /// 파일 실행 시 \ 경로는 이 시스템의 파일 API 와 같은 곳을 가리키도록 구분자를 바꿉니다 (Linux).
        /// 인자의 \ 도 같이 바꾸되 따옴표 이스케이프 \" 는 그대로 둡니다 (Mono 는 인자를 셸 규칙으로 나눕니다).
        /// </summary>
        public static void ProcessStart(string fileName, string arguments, bool useShellExecute)
        {
            if (!useShellExecute && Path.DirectorySeparatorChar == '/')
            {
                fileName = Path.GetFullPath(fileName.Replace('\\', '/'));
                arguments = Regex.Replace(arguments, @"\\(?!"")", "/");
            }
            Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = useShellExecute });
        }

        public static void ProcessKillByName(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                process.Kill();
            }
        }

        public static bool IsProcessRun(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }
    }
}
