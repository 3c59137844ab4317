/*
 * Routed event arguments that add one settable integer, Index, which stays zero unless whoever
 * raises the event sets it after construction.
 */
using System;
using System.Windows;

namespace AlnoTra.Controls
{
    public class ReportCurrentIndexEventArgs : RoutedEventArgs
    {
        private int index;

        /// <summary>
        /// Stores any int as given, with no range check.
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }

        public ReportCurrentIndexEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }
}
