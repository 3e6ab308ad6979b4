using System;
using System.Xml;

namespace Zenlelio.WELVIREL.PiWeb.Serialization.Xml
{
    /// <summary>
    /// Writes the nodes of an <see cref="ISerializable"/> to an <see cref="XmlWriter"/>.
    /// </summary>
    public class XmlNodeWriter : IWritableNode
    {
        #region Private Fields

        private readonly XmlWriter _Writer;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a node writer over <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">The XML writer to write to.</param>
        public XmlNodeWriter(XmlWriter writer)
        {
            _Writer = writer;
        }

        #endregion

        #region Implementation of IWritableNode

        /// <inheritdoc />
        public void WriteStartElementWithVersion(string name, Version version)
        {
            _Writer.WriteStartElement(name);
            _Writer.WriteAttributeString("Version", version.ToString());
        }

        /// <inheritdoc />
        public void WriteBooleanElement(string name, bool value)
        {
            _Writer.WriteElementString(name, XmlConvert.ToString(value));
        }

        /// <inheritdoc />
        public void PopNode()
        {
            _Writer.WriteEndElement();
        }

        #endregion
    }
}
