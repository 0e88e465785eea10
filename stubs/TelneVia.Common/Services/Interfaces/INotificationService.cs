// Stand-in for the maker's TelneVia.Common library: written from the program's calls.
using System;

namespace TelneVia.Common.Services.Interfaces
{
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface INotificationService
    {
        void Success(string message, string title);

        void Error(string message, string title);

        /// <summary>
        /// Shows the exception's message after the given message and before the details.
        /// </summary>
        void Exception(Exception exception, string message = "", string details = "", string title = "Error");
    }
}
