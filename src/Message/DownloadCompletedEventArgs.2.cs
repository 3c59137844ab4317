/*
 * Event data for a download result, holding a success flag and an integer error code, both freely
 * settable and defaulting to false and zero.
 */
using System;

namespace AlnoTra.Message
{
    public class DownloadCompletedEventArgs : EventArgs
    {
        bool isSuccess;

        public bool IsSuccess
        {
            get { return isSuccess; }
            set { isSuccess = value; }
        }
        int  errorCode;

        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

    }
}
