using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Resources;

namespace Zenlelio.WELVIREL.PiWeb.Common.Localization
{
    /// <summary>
    /// Reads the strings of the resource file named after a type and lying beside it.
    /// </summary>
    public static class ResourceHelper
    {
        #region Private Fields

        private static readonly ConcurrentDictionary<Type, ResourceManager> _ResourceManagers = new ConcurrentDictionary<Type, ResourceManager>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the string <paramref name="key"/> from the resources of <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The type whose resources hold the string.</param>
        /// <param name="key">The name of the string.</param>
        /// <returns>The string, or <c>null</c> if there is none of that name.</returns>
        public static string Get(Type type, string key)
        {
            return _ResourceManagers.GetOrAdd(type, t => new ResourceManager(t)).GetString(key);
        }

        /// <summary>
        /// Formats the string <paramref name="key"/> from the resources of <paramref name="type"/> with
        /// <paramref name="args"/>, using the current culture.
        /// </summary>
        /// <param name="type">The type whose resources hold the format string.</param>
        /// <param name="key">The name of the format string.</param>
        /// <param name="args">The values to format.</param>
        /// <returns>The formatted string.</returns>
        public static string Format(Type type, string key, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, Get(type, key), args);
        }

        /// <summary>
        /// Gets the string <paramref name="key"/> from the resources of <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type whose resources hold the string.</typeparam>
        /// <param name="key">The name of the string.</param>
        /// <returns>The string, or <c>null</c> if there is none of that name.</returns>
        public static string Get<T>(string key)
        {
            return Get(typeof(T), key);
        }

        /// <summary>
        /// Formats the string <paramref name="key"/> from the resources of <typeparamref name="T"/> with
        /// <paramref name="args"/>, using the current culture.
        /// </summary>
        /// <typeparam name="T">The type whose resources hold the format string.</typeparam>
        /// <param name="key">The name of the format string.</param>
        /// <param name="args">The values to format.</param>
        /// <returns>The formatted string.</returns>
        public static string Format<T>(string key, params object[] args)
        {
            return Format(typeof(T), key, args);
        }

        #endregion
    }
}
