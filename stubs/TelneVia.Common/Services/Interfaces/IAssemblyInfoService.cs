// Stand-in for the maker's TelneVia.Common library: written from the program's calls.
using System.Diagnostics;

namespace TelneVia.Common.Services.Interfaces
{
    /// <summary>
    /// Facts about the running program and where it keeps its files.
    /// </summary>
    public interface IAssemblyInfoService
    {
        string GetEntryAssemblyTitle();

        FileVersionInfo GetEntryAssemblyFileVersionInfo();

        /// <summary>
        /// The program's folder for its own files, created when missing.
        /// </summary>
        string GetLocalStoragePath();
    }
}
