using System;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// filepath 의 파일을 PDFPrinter 로 기본 프린터에 인쇄합니다 (폼들의 RDF 인쇄와 같은 경로: -noprinter \"파일\").
    /// </summary>
    public class VirtualPrinter
    {
        public string filepath;

        public void PrintStart()
        {
            try
            {
                ProcessUtil.ProcessStart(string.Format("{0}:\\MelraliaBizon\\DUZONiPLUS\\Virtualprinter\\PDFPrinter.exe", ResourcesUtil.GetSystemDriveLabel()), string.Format("-noprinter \\\"{0}\\\"", filepath), false);
            }
            catch (Exception ex)
            {
                Zalvinor.Quamevel.Log.QuamevelLog.Instance().logger.Error(ex);
            }
        }
    }
}
