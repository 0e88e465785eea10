namespace TelneVia.Ens16xDashboard.Helper
{
    /// <summary>
    /// The program's settings.
    /// </summary>
    public static class Config
    {
        public static class Settings
        {
            /// <summary>
            /// Folder below the local storage path that measurement data is logged to by default.
            /// </summary>
            public const string DefaultStoreDataFolder = "Data";
        }
    }
}
