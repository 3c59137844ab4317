/*
 * Event data pairing an item's Pid with the new ItemState it has changed to.
 */
using System;
using AlnoTra.Enum;

namespace AlnoTra.Message
{
    /// <summary>
    /// 按键状态改变事件
    /// </summary>
    public class ItemStateChangeEventArgs : EventArgs
    {
        #region Public Properties

        public int Pid { get; set; }

        public ItemState State { get; set; }

        #endregion
    }
}
