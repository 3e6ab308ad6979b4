using System.Xml;

namespace Zenlelio.WELVIREL.PiWeb.Serialization.Xml
{
    /// <summary>
    /// The element an <see cref="XmlReader"/> stands on, handed to <see cref="ISerializable.Deserialize"/>.
    /// </summary>
    internal sealed class XmlReaderNode : IReadableNode
    {
        #region Private Fields

        private readonly XmlReader _Reader;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a node for the element <paramref name="reader"/> stands on.
        /// </summary>
        /// <param name="reader">The reader, positioned on an element.</param>
        public XmlReaderNode(XmlReader reader)
        {
            _Reader = reader;
            Name = reader.Name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the element has been read, which moves the reader past it.
        /// </summary>
        public bool IsRead { get; private set; }

        #endregion

        #region Implementation of IReadableNode

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public bool ReadBooleanElement()
        {
            IsRead = true;
            return _Reader.ReadElementContentAsBoolean();
        }

        #endregion
    }
}
