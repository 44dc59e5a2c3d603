using System;
using Zalvinor.Quamevel.Log;

namespace Zalvinor.Quamevel.Library.Log
{
    public static class QuamevelLogExtensions
    {
        /// <summary>
        /// 예외를 Error 로 기록하고 즉시 파일에 씁니다.
        /// </summary>
        public static void InvokeForcedLog(this QuamevelLog quamevelLog, Exception ex)
        {
            quamevelLog.logger.Error(ex);
            NLog.LogManager.Flush();
        }
    }
}
