using System;
using System.IO;

namespace Downloadfile.Common
{
    public class Utility
    {
        /// <summary>
        /// Downloadfile_yyyyMMdd.log (어셈블리 폴더)에 한 줄을 덧붙인다. tag는 결과 구분 (예: Reg_alnoren, Reg_error).
        /// </summary>
        public static void Log(string message, string tag)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloadfile_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            File.AppendAllText(path, string.Format("[{0}] [{1}] - {2}\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), tag, message));
        }
    }
}
