// Stand-in for the maker's feedback library (FeedbackCommon): the hooks the program fills in and a
// plain feedback window that sends the user's message through them.
using System;
using System.Windows;
using System.Windows.Controls;

namespace FeedbackCommon.Helpers
{
    public class FeedbackMail
    {
        public string FromEmalAddress { get; set; }

        public string Subject { get; set; }

        public string HtmlBody { get; set; }
    }

    public static class CommonAction
    {
        /// <summary>The folder of the logs a feedback mail mentions.</summary>
        public static Func<string> GetLogPath;

        public static Func<FeedbackMail, bool> SendMailFunc;

        public static Action Action1;
        public static Action Action2;
        public static Action Action3;

        /// <summary>Shows the feedback window; Send mails the message through SendMailFunc.</summary>
        public static void ShowFBWindow(string version, string productName, string appName)
        {
            var email = new TextBox { Margin = new Thickness(0, 0, 0, 8) };
            var message = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 160 };
            var send = new Button { Content = "Send", MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = "E-mail" });
            panel.Children.Add(email);
            panel.Children.Add(new TextBlock { Text = "Message" });
            panel.Children.Add(message);
            panel.Children.Add(send);
            var window = new Window { Title = $"{appName} {productName}".Trim(), Content = panel, Width = 420, SizeToContent = SizeToContent.Height, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            send.Click += (s, e) =>
            {
                string logs = GetLogPath?.Invoke();
                SendMailFunc?.Invoke(new FeedbackMail
                {
                    FromEmalAddress = email.Text,
                    Subject = $"{appName} {version} feedback",
                    HtmlBody = System.Net.WebUtility.HtmlEncode(message.Text) + (logs == null ? "" : "<p>Logs: " + System.Net.WebUtility.HtmlEncode(logs) + "</p>")
                });
                window.Close();
            };
            window.ShowDialog();
        }
    }
}
