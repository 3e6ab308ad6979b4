using System;
using System.IO;

namespace Zenlelio.WELVIREL.PiWeb.Common.Environment
{
    /// <summary>
    /// The folders PiWeb reads its settings and files from.
    /// </summary>
    public static class Directories
    {
        #region Properties

        /// <summary>
        /// Gets the current user's PiWeb settings folder: the user's application data folder + Zenlelio/PiWeb.
        /// </summary>
        public static string PiWebUserSettingsDir
        {
            get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Zenlelio", "PiWeb"); }
        }

        /// <summary>
        /// Gets the PiWeb settings folder shared by all users: the common application data folder + Zenlelio/PiWeb.
        /// </summary>
        public static string PiWebAllUserSettingsDir
        {
            get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Zenlelio", "PiWeb"); }
        }

        /// <summary>
        /// Gets the program's folder, ending with a directory separator.
        /// </summary>
        public static string PiWebBinDirectory
        {
            get
            {
                var directory = AppDomain.CurrentDomain.BaseDirectory;
                return directory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? directory : directory + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Gets the program's folder.
        /// </summary>
        public static string PiWebBaseDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        #endregion
    }
}
