/*
 * Defines four routed commands, Prev, Next, Selected and Jump, all owned by ControlCommands. They
 * are created once in the static constructor and exposed through read-only properties, so every
 * binding or handler shares the same instances.
 */
using System.Windows.Input;

namespace AlnoTra.Interactivity
{
    public abstract class ControlCommands
    {
        private static readonly RoutedCommand _prev;
        private static readonly RoutedCommand _next;
        private static readonly RoutedCommand _selected;
        private static readonly RoutedCommand _jump;

        public static RoutedCommand Prev
        {
            get { return _prev; }
        }

        public static RoutedCommand Next
        {
            get { return _next; }
        }

        public static RoutedCommand Selected
        {
            get { return _selected; }
        }

        public static RoutedCommand Jump
        {
            get { return _jump; }
        }

        /// <summary>
        /// The static constructor runs before any property is first read, so each getter returns a
        /// non-null instance whose name matches its property.
        /// </summary>
        static ControlCommands()
        {
            _prev = new RoutedCommand("Prev", typeof(ControlCommands));
            _next = new RoutedCommand("Next", typeof(ControlCommands));
            _selected = new RoutedCommand("Selected", typeof(ControlCommands));
            _jump = new RoutedCommand("Jump", typeof(ControlCommands));
        }
    }
}
