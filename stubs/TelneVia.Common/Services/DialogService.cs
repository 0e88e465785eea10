// Stand-in for the maker's TelneVia.Common library: written from the program's calls.
using System.Windows.Forms;
using TelneVia.Common.Services.Interfaces;

namespace TelneVia.Common.Services
{
    /// <summary>
    /// Asks through the system's dialogs.
    /// </summary>
    public class DialogService : IDialogService
    {
        public string OpenFolder(string title, string startFolder)
        {
            using (var dialog = new FolderBrowserDialog { Description = title, SelectedPath = startFolder })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
            }
        }
    }
}
