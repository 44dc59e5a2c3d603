using System.Net;

namespace Melralia.SyviDor.Common.Utility
{
    /// <summary>
    /// https 요청에서 서버 인증서 검증을 통과시키는 클래스
    /// </summary>
    public static class SSLValidator
    {
        /// <summary>
        /// 모든 서버 인증서를 허용하도록 검증 콜백을 바꿉니다.
        /// </summary>
        public static void OverrideValidation()
        {
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
        }
    }
}
