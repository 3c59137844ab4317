/*
 * Event data pairing an integer Pid with an ItemState, so a handler can tell which item changed
 * and its new state.
 */
using AlnoTra.Enum;
using System;

namespace AlnoTra.Message
{
    public class ItemStateChangeEventArgs : EventArgs
    {
        int pid;

        public int Pid
        {
            get { return pid; }
            set { pid = value; }
        }

        ItemState state;

        public ItemState State
        {
            get { return state; }
            set { state = value; }
        }
    }
}
