using System;

namespace Downloadfile.Common.StreamHelper
{
    /// <summary>
    /// 읽은 바이트와 전체 바이트. ProgressChange 때마다 ProgressChanged로 알린다.
    /// </summary>
    public class ProgressStatistic
    {
        public long BytesRead { get; private set; }

        /// <summary>
        /// 전체 크기, 모르면 -1.
        /// </summary>
        public long TotalBytesToRead { get; private set; }

        /// <summary>
        /// 0~100 (%), 전체 크기를 모르면 0.
        /// </summary>
        public int Progress
        {
            get { return TotalBytesToRead > 0 ? (int)(BytesRead * 100 / TotalBytesToRead) : 0; }
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        public void ProgressChange(long bytesRead, long totalBytesToRead)
        {
            BytesRead = bytesRead;
            TotalBytesToRead = totalBytesToRead;
            if (ProgressChanged != null)
                ProgressChanged(this, new ProgressEventArgs(this));
        }
    }
}
