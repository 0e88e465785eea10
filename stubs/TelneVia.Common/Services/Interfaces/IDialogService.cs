// Stand-in for the maker's TelneVia.Common library: written from the program's calls.
namespace TelneVia.Common.Services.Interfaces
{
    /// <summary>
    /// Asks the user for files and folders.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Returns the folder that the user picked, or null when cancelled.
        /// </summary>
        string OpenFolder(string title, string startFolder);
    }
}
