using System;

namespace Zenlelio.WELVIREL.PiWeb.Serialization.Xml
{
    /// <summary>
    /// A place to write XML elements to.
    /// </summary>
    public interface IWritableNode
    {
        #region Methods

        /// <summary>
        /// Opens an element carrying a version; it is closed by <see cref="PopNode"/>.
        /// </summary>
        /// <param name="name">The element name.</param>
        /// <param name="version">The version to write with the element.</param>
        void WriteStartElementWithVersion(string name, Version version);

        /// <summary>
        /// Writes an element holding a boolean value.
        /// </summary>
        /// <param name="name">The element name.</param>
        /// <param name="value">The value.</param>
        void WriteBooleanElement(string name, bool value);

        /// <summary>
        /// Closes the element opened last.
        /// </summary>
        void PopNode();

        #endregion
    }
}
