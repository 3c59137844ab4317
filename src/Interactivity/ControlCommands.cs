/*
 * Declares four routed commands (Prev, Next, Jump and Selected) that XAML and code can bind to,
 * each created once in the static constructor and exposed through a read-only property.
 */
using System.Windows.Input;

namespace AlnoTra.Interactivity
{
	public abstract class ControlCommands
	{
		private static readonly RoutedCommand prevCommand;

		private static readonly RoutedCommand nextCommand;

		private static readonly RoutedCommand selectedCommand;

		private static readonly RoutedCommand jumpCommand;

		public static RoutedCommand Prev
		{
			get
			{
				return prevCommand;
			}
		}

		public static RoutedCommand Next
		{
			get
			{
				return nextCommand;
			}
		}

		public static RoutedCommand Selected
		{
			get
			{
				return selectedCommand;
			}
		}

		public static RoutedCommand Jump
		{
			get
			{
				return jumpCommand;
			}
		}

		/// <summary>
		/// Each command gets its own name and ControlCommands as its owner type.
		/// </summary>
		static ControlCommands()
		{
			prevCommand = new RoutedCommand("Prev", typeof(ControlCommands));
			nextCommand = new RoutedCommand("Next", typeof(ControlCommands));
			jumpCommand = new RoutedCommand("Jump", typeof(ControlCommands));
			selectedCommand = new RoutedCommand("Selected", typeof(ControlCommands));
		}

	}
}
