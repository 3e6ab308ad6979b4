namespace Zenlelio.WELVIREL.PiWeb.Serialization.Xml
{
    /// <summary>
    /// An object that writes itself to and reads itself from XML nodes.
    /// </summary>
    public interface ISerializable
    {
        #region Methods

        /// <summary>
        /// Writes this object to <paramref name="node"/>.
        /// </summary>
        /// <param name="node">The node to write to.</param>
        void Serialize(IWritableNode node);

        /// <summary>
        /// Reads one child element of the serialized object.
        /// </summary>
        /// <param name="node">The child element to read.</param>
        /// <returns><c>true</c> if the element was read; <c>false</c> if it is not known and is to be skipped.</returns>
        bool Deserialize(IReadableNode node);

        #endregion
    }
}
