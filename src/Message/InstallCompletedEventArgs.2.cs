/*
 * Event data carrying one settable BaseItem, which stays null until assigned.
 */
using AlnoTra.Models;
using System;

namespace AlnoTra.Message
{
    public class InstallCompletedEventArgs : EventArgs
    {
        BaseItem _item;

        public BaseItem Item
        {
            get { return _item; }
            set { _item = value; }
        }

    }
}
