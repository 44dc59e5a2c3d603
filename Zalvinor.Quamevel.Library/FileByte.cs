namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// 파일채널 송수신 버퍼 (파일 데이터, 길이 헤더, 마지막 송수신 결과)
    /// </summary>
    public class FileByte
    {
        public byte[] file_Buf;
        public byte[] fileLength_Buf;
        public int result_Length;

        public FileByte(int fileBufSize, int lengthBufSize)
        {
            file_Buf = new byte[fileBufSize];
            fileLength_Buf = new byte[lengthBufSize];
        }
    }
}
