/*
 * Routed event data that adds one boolean, IsAuto, to the routed event and source given at
 * construction; IsAuto starts false and is settable later.
 */
using System.Windows;

namespace AlnoTra.Controls
{
    public class MouseClickExEventArgs : RoutedEventArgs
    {
        bool _isAuto;
        public bool IsAuto
        {
            get { return _isAuto; }
            set { _isAuto = value; }
        }

        public MouseClickExEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
