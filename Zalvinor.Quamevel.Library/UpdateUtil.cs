using System;
using System.IO;

namespace Zalvinor.Quamevel.Library
{
    public static class UpdateUtil
    {
        private const string UPDATER_FILE_NAME = "QuamevelUpdater.exe";

        /// <summary>
        /// 실행 파일 폴더의 업데이터를 "{webPortalURL} {webDomain}" 인자로 실행합니다. 기다리지 않으며 예외를 던지지 않습니다.
        /// </summary>
        public static void ExecuteUpdater(string webPortalURL, string webDomain)
        {
            try
            {
                ProcessUtil.ProcessStart(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UPDATER_FILE_NAME), string.Format("{0} {1}", webPortalURL, webDomain), false);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }
    }
}
