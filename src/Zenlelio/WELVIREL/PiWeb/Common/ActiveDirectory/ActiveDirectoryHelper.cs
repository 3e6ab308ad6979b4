using System;
using System.DirectoryServices;

namespace Zenlelio.WELVIREL.PiWeb.Common.ActiveDirectory
{
    /// <summary>
    /// Reads the current user's entry from the directory.
    /// </summary>
    public static class ActiveDirectoryHelper
    {
        #region Public Methods

        /// <summary>
        /// Gets the given properties of the current user's directory entry, found by its sAMAccountName.
        /// </summary>
        /// <param name="propertiesToLoad">The names of the properties to load.</param>
        /// <returns>The loaded properties of the current user.</returns>
        /// <exception cref="InvalidOperationException">The directory holds no such user.</exception>
        /// <remarks>Throws as well when no directory can be reached.</remarks>
        public static ResultPropertyCollection GetCurrentUserProperties(string[] propertiesToLoad)
        {
            using (var searcher = new DirectorySearcher())
            {
                searcher.Filter = "(&(objectClass=user)(sAMAccountName=" + System.Environment.UserName + "))";
                searcher.PropertiesToLoad.AddRange(propertiesToLoad);

                var result = searcher.FindOne();
                if (result == null)
                    throw new InvalidOperationException("The user '" + System.Environment.UserName + "' was not found in the directory.");

                return result.Properties;
            }
        }

        /// <summary>
        /// Gets the values of one property of the current user's directory entry.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The values of the property.</returns>
        /// <exception cref="InvalidOperationException">The directory holds no such user.</exception>
        /// <remarks>Throws as well when no directory can be reached.</remarks>
        public static ResultPropertyValueCollection GetCurrentUserPropertyCollection(string propertyName)
        {
            return GetCurrentUserProperties(new[] { propertyName })[propertyName];
        }

        #endregion
    }
}
