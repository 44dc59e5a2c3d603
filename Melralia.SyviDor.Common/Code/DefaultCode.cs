namespace Melralia.SyviDor.Common.Code
{
    /// <summary>
    /// 기본코드들을 정의하는 클래스
    /// </summary>
    public class DefaultCode
    {
        /// <summary>
        /// Web 통신의 ContentType의 기본값 입니다. 
        /// </summary>
        public static class WEB_CONTENT_TYPE
        {
            public const string APPLICATION_JSON = "application/json;";
            public const string APPLICATION_XML = "application/xml;";
            public const string TEXT_HTML = "text/html;";
            public const string TEXT_PLAIN = "text/plain;";
            public const string APPLICATION_X_WWW_FORM_URLENCODED = "application/x-www-form-urlencoded;";
        }

        /// <summary>
        /// 처리 결과 코드의 기본값 입니다.
        /// </summary>
        public static class 처리결과코드
        {
            public const string 정상 = "0000";
            public const string 오류 = "9999";
        }
    }
}
