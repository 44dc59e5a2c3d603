using System.Net;
using System.Net.Security;

namespace Melralia.SyviDor.Common.Utility
{
    /// <summary>
    /// https 요청의 서버 인증서 검증 콜백을 설정하는 클래스
    /// </summary>
    public static class SSLValidator
    {
        /// <summary>
        /// 검증 오류가 없는 서버 인증서만 허용하도록 검증 콜백을 설정합니다.
        /// </summary>
        public static void OverrideValidation()
        {
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
        }
    }
}
