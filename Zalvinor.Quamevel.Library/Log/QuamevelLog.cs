using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Zalvinor.Quamevel.Log
{
    /// <summary>
    /// 프로세스 공용 로그 (NLog, 코드로 설정). SetLogPath 전에도 logger 는 사용 가능합니다 (기록 대상 없음).
    /// </summary>
    public class QuamevelLog
    {
        public enum Level { DEBUG, INFO, WARN, ERROR, FATAL }

        private static readonly object lockObject = new object();
        private static QuamevelLog instance;

        public Logger logger { get; private set; }

        private QuamevelLog()
        {
            logger = LogManager.GetLogger("Quamevel");
        }

        public static QuamevelLog Instance()
        {
            lock (lockObject)
            {
                if (instance == null)
                {
                    instance = new QuamevelLog();
                }
                return instance;
            }
        }

        /// <summary>
        /// 로그 폴더 지정: 폴더에 날짜별 파일(userID 가 있으면 파일명에 포함)로 기록합니다.
        /// </summary>
        public void SetLogPath(string logDirectory, string userID)
        {
            string folder = LocalPath(logDirectory);
            Directory.CreateDirectory(folder);

            string fileName = string.IsNullOrEmpty(userID) ? "${shortdate}.log" : "${shortdate}_" + userID + ".log";
            var fileTarget = new FileTarget("file")
            {
                FileName = Path.Combine(folder, fileName),
                Layout = "${longdate} [${level:uppercase=true}] ${logger} ${message} ${exception:format=tostring}",
                Encoding = System.Text.Encoding.UTF8
            };
            var config = new LoggingConfiguration();
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, fileTarget);
            LogManager.Configuration = config;
        }

        /// <summary>
        /// keepDays 보다 오래된 로그 파일을 삭제합니다. 예외를 던지지 않습니다.
        /// </summary>
        public static void Delete(string logDirectory, int keepDays)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(LocalPath(logDirectory));
                if (!dir.Exists)
                {
                    return;
                }
                foreach (FileInfo file in dir.GetFiles("*.log"))
                {
                    if (file.LastWriteTime < DateTime.Now.AddDays(-keepDays))
                    {
                        file.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        public static void LogWrite(Type classType, Level level, string message)
        {
            LogManager.GetLogger(classType.FullName).Log(LogLevel.FromString(level.ToString()), message);
        }

        /// <summary>
        /// Windows 형식 폴더(\ 구분자, 드라이브 문자)를 이 시스템의 실제 폴더로 바꿉니다.
        /// Linux 에서는 \ 를 / 로, "C:" 는 $HOME/C 로 바꿉니다.
        /// </summary>
        internal static string LocalPath(string windowsPath)
        {
            if (Path.DirectorySeparatorChar == '\\')
            {
                return windowsPath;
            }
            string path = windowsPath.Replace('\\', '/');
            if (path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0]))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), path.Substring(0, 1) + path.Substring(2));
            }
            return path;
        }
    }
}
