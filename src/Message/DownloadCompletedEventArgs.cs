/*
 * Event data for a finished download: a success flag plus an integer error code.
 */
using System;

namespace AlnoTra.Message
{
    /// <summary>
    /// 下载结束事件参数
    /// </summary>
    public class DownloadCompletedEventArgs : EventArgs
    {
        #region Public Properties

        public bool IsSuccess { get; set; }

        public int ErrorCode { get; set; }

        #endregion
    }
}
