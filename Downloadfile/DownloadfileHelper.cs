using Downloadfile.Common;
using Downloadfile.Common.EndPointHelper;
using System;
using System.IO;
using System.Net;
using System.Net.Mime;
using System.Text;
using System.Windows.Forms;

namespace Downloadfile
{
    /// <summary>
    /// 생성자가 다운로드 전체를 처리한다 (SyviDorHelper.GetFileDownLoad의 STA 스레드에서 끝날 때까지).
    /// End Point 확인 → zipUrl 요청 → 저장 위치 선택 → 진행 창에서 저장 → End Point에 완료 알림.
    /// </summary>
    public class DownloadfileHelper
    {
        /// <param name="param">요청 데이터. 있으면 POST 본문, 없으면 GET</param>
        /// <param name="isMultiFile">true: 여러 파일을 묶은 zip을 고른 폴더에, false: 한 파일을 고른 경로에 저장</param>
        public DownloadfileHelper(string zipUrl, string param, bool isMultiFile)
        {
            if (!EndPointHelper.CheckEndPoint(zipUrl))
                return;

            WebResponse response = null;
            try
            {
                WebRequest request = WebRequest.Create(zipUrl);
                if (!string.IsNullOrEmpty(param))
                {
                    byte[] data = Encoding.UTF8.GetBytes(param);
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    using (Stream stream = request.GetRequestStream())
                        stream.Write(data, 0, data.Length);
                }
                response = request.GetResponse();

                // 파일 이름: 서버의 Content-Disposition, 없으면 URL의 마지막 이름
                string disposition = response.Headers["Content-Disposition"];
                string fileName = disposition != null ? new ContentDisposition(disposition).FileName : Path.GetFileName(response.ResponseUri.LocalPath);

                string path = SelectPath(fileName, isMultiFile);
                if (path == null)
                    return;
                if (isMultiFile)
                    path = Path.Combine(path, fileName);

                FileStream file;
                try
                {
                    file = new FileStream(path, FileMode.Create, FileAccess.Write);
                }
                catch (Exception e)
                {
                    Utility.Log(path + " " + e.Message, "Download_error");
                    using (AlarmForm form = new AlarmForm(4))
                        form.ShowDialog();
                    return;
                }

                DialogResult result;
                using (DownloadForm form = new DownloadForm(fileName, response, file))
                    result = form.ShowDialog();
                if (result == DialogResult.OK)
                    EndPointHelper.downloadComplete(path);
                else
                    File.Delete(path);
            }
            catch (Exception e)
            {
                Utility.Log(zipUrl + " " + e.ToString(), "Download_error");
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
        }

        /// <summary>
        /// 저장 위치를 묻는다. isMultiFile이면 폴더, 아니면 파일 경로. 취소하면 null.
        /// </summary>
        protected virtual string SelectPath(string fileName, bool isMultiFile)
        {
            if (isMultiFile)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
            }
            using (SaveFileDialog dialog = new SaveFileDialog { FileName = fileName })
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }
    }
}
