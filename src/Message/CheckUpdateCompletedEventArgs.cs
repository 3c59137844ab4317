/*
 * Event data reporting the result of an update check along with the update entries it found.
 */
using System;
using System.Collections.Generic;
using AlnoTra.Models;

namespace AlnoTra.Message
{
    public class CheckUpdateCompletedEventArgs : EventArgs
    {
        #region Public Properties

        public bool CheckReslut { get; set; }   

        public List<UpdateInfo> UpdateInfos { get; set; }

        #endregion
    }
}
