namespace Zalvinor.Quamevel.Library
{
    public static class VirtualChannelMsgHandler
    {
        /// <summary>
        /// 가상채널 송신 메시지: "{msgType}|{bodySize}|{URL 인코딩된 본문}" (호출자가 끝에 "&" 를 붙임)
        /// </summary>
        public static string DataConvert(Classes.HEADER header, string urlEncodedBody)
        {
            return string.Format("{0}|{1}|{2}", header.msgType, header.bodySize, urlEncodedBody);
        }
    }
}
