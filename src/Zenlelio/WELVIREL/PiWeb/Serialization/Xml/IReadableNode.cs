namespace Zenlelio.WELVIREL.PiWeb.Serialization.Xml
{
    /// <summary>
    /// An XML element being read.
    /// </summary>
    public interface IReadableNode
    {
        #region Properties

        /// <summary>
        /// Gets the element name.
        /// </summary>
        string Name { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the element's content as a boolean.
        /// </summary>
        /// <returns>The value.</returns>
        bool ReadBooleanElement();

        #endregion
    }
}
