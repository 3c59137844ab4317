/*
 * Routed event arguments that add one settable flag, IsAuto, which stays false unless whoever
 * raises the event sets it after construction.
 */
using System.Windows;

namespace AlnoTra.Controls
{
    public class MouseClickExEventArgs : RoutedEventArgs
    {
        private bool isAuto;

        public bool IsAuto
        {
            get
            {
                return this.isAuto;
            }
            set
            {
                this.isAuto = value;
            }
        }

        /// <summary>
        /// Forwards event and source unchanged to the base class; IsAuto is assigned separately.
        /// </summary>
        public MouseClickExEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }
}
