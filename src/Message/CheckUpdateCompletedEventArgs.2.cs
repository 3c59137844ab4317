/*
 * Event data holding a boolean check result and a list of UpdateInfo entries; both are plain
 * settable properties that start as false and null.
 */
using System;
using System.Collections.Generic;
using AlnoTra.Models;

namespace AlnoTra.Message
{
    public class CheckUpdateCompletedEventArgs : EventArgs
    {
        bool checkReslut;
        List<UpdateInfo> updateInfos;

        public bool CheckReslut
        {
            get { return checkReslut; }
            set { checkReslut = value; }
        }

        public List<UpdateInfo> UpdateInfos
        {
            get { return updateInfos; }
            set { updateInfos = value; }
        }

    }
}
