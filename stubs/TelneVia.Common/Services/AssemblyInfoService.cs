// Stand-in for the maker's TelneVia.Common library: written from the program's calls.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using TelneVia.Common.Services.Interfaces;

namespace TelneVia.Common.Services
{
    /// <summary>
    /// Reads the entry assembly's title and version; its files go below the local application data
    /// folder.
    /// </summary>
    public class AssemblyInfoService : IAssemblyInfoService
    {
        /// <summary>
        /// Where a host such as a test runner has no entry assembly, this library stands in.
        /// </summary>
        private static Assembly EntryAssembly => Assembly.GetEntryAssembly() ?? typeof(AssemblyInfoService).Assembly;

        public string GetEntryAssemblyTitle()
        {
            return EntryAssembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? EntryAssembly.GetName().Name;
        }

        public FileVersionInfo GetEntryAssemblyFileVersionInfo()
        {
            return FileVersionInfo.GetVersionInfo(EntryAssembly.Location);
        }

        public string GetLocalStoragePath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), GetEntryAssemblyTitle());
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
