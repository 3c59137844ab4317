/*
 * Event data carrying the item whose installation completed.
 */
using System;
using AlnoTra.Models;

namespace AlnoTra.Message
{
    public class InstallCompletedEventArgs : EventArgs
    {
        #region Public Properties

        public BaseItem Item { get; set; }

        #endregion
    }
}
