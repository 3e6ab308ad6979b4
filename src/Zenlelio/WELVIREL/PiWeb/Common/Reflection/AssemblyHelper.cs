using System;
using System.IO;

namespace Zenlelio.WELVIREL.PiWeb.Common.Reflection
{
    /// <summary>
    /// Reads facts about assembly files.
    /// </summary>
    public static class AssemblyHelper
    {
        #region Public Methods

        /// <summary>
        /// Gets the creation time of the assembly file at <paramref name="path"/>.
        /// </summary>
        /// <param name="path">The path of the assembly file.</param>
        /// <returns>The file's creation time, in local time.</returns>
        public static DateTime GetAssemblyCreationDate(string path)
        {
            return File.GetCreationTime(path);
        }

        #endregion
    }
}
