// Stand-in for the maker's TelneVia.Common library: written from the program's calls.
using System;
using System.Windows;
using TelneVia.Common.Services.Interfaces;

namespace TelneVia.Common.Services
{
    /// <summary>
    /// Shows each message in a message box.
    /// </summary>
    public class NotificationService : INotificationService
    {
        public void Success(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void Error(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void Exception(Exception exception, string message = "", string details = "", string title = "Error")
        {
            Error(string.Join(Environment.NewLine, message, exception.Message, details).Trim(), title);
        }
    }
}
