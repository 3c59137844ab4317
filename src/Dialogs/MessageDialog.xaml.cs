/*
 * Shows a message window with an icon, a text, an OK button and an optional cancel button, and
 * reports which button closed it. Each static entry point builds a new dialog, gives it an owner
 * and position, fills its controls and hands it to DialogMgr.ShowDialog. The two ShowDialog
 * overloads then read the choice that the click handlers stored, while Show discards it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AlnoTra.Manager;

namespace AlnoTra.Dialogs
{
    public partial class MessageDialog : Window
    {
        /// <summary>
        /// Stays null unless a button is clicked, so closing the window any other way reports null.
        /// </summary>
        private bool? _result = null;

        public MessageDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true for OK, false for cancel, null if the window was closed otherwise, and
        /// false if building or showing the dialog throws.
        /// </summary>
        public static bool? ShowDialog(string text, string okText, string canceText, ImageSource icon)
        {
            try
            {
                MessageDialog dialog = new MessageDialog();
                SetParentWindow(dialog);
                dialog.icon.Source = icon;
                dialog.text.Text = text;
                dialog.ok.Content = okText;
                dialog.cancel.Content = canceText;
                // A null or empty cancel text hides the cancel button, leaving only OK.
                dialog.cancel.Visibility = canceText is null || canceText == "" ? Visibility.Collapsed : Visibility.Visible;
                DialogMgr.ShowDialog(dialog);
                return dialog._result;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Works like the overload above but also hands out the window; if anything throws, dlg is
        /// null and the result is false.
        /// </summary>
        public static bool? ShowDialog(string text, string okText, string canceText, ImageSource icon,out Window dlg)
        {
            try
            {
                MessageDialog dialog = new MessageDialog();
                dlg=dialog;
                SetParentWindow(dialog);
                dialog.icon.Source = icon;
                dialog.text.Text = text;
                dialog.ok.Content = okText;
                dialog.cancel.Content = canceText;
                dialog.cancel.Visibility = canceText is null || canceText == "" ? Visibility.Collapsed : Visibility.Visible;
                DialogMgr.ShowDialog(dialog);
                return dialog._result;
            }
            catch { dlg = null; }
            return false;
        }
        public static void Show(string text, string okText, string canceText, ImageSource icon)
        {
            try
            {
                MessageDialog dialog = new MessageDialog();
                SetParentWindow(dialog);
                dialog.icon.Source = icon;
                dialog.text.Text = text;
                dialog.ok.Content = okText;
                dialog.cancel.Content = canceText;
                dialog.cancel.Visibility = canceText is null || canceText == "" ? Visibility.Collapsed : Visibility.Visible;
                DialogMgr.ShowDialog(dialog);
            }
            catch { }
        }
        /// <summary>
        /// Makes the main window the owner and centres the dialog on it when that window exists and
        /// is not the dialog itself; otherwise, or if reading it throws, the dialog is centred on
        /// screen.
        /// </summary>
        static void SetParentWindow(Window dialog)
        {
            try
            {
                if (Application.Current.MainWindow != dialog && Application.Current.MainWindow != null)
                {
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.Owner = Application.Current.MainWindow;
                    return;
                }

            }
            catch{}
            dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            _result = false;
            Close();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            _result = true;
            Close();
        }
    }
}
