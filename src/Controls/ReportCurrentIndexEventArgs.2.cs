/*
 * Routed event data carrying an integer Index alongside the routed event and source; Index starts
 * at zero and can be set freely after construction with no range check.
 */
using System.Windows;

namespace AlnoTra.Controls
{
    public class ReportCurrentIndexEventArgs : RoutedEventArgs
    {
        private int _mIndex;

        public int Index
        {
            get { return _mIndex; }
            set
            {
                _mIndex = value;
            }
        }

        public ReportCurrentIndexEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
