using System.IO;
using System.Xml;

namespace Zenlelio.WELVIREL.PiWeb.Serialization.Xml
{
    /// <summary>
    /// Reads an XML document into an <see cref="ISerializable"/>.
    /// </summary>
    public sealed class Deserializer
    {
        #region Private Fields

        private readonly XmlReader _Reader;

        #endregion

        #region Constructors

        private Deserializer(XmlReader reader)
        {
            _Reader = reader;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a deserializer reading XML from <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">The stream holding the XML document.</param>
        /// <param name="settings">The reader settings, or <c>null</c> for the defaults.</param>
        /// <returns>The deserializer.</returns>
        public static Deserializer CreateXmlStreamDeserializer(Stream stream, XmlReaderSettings settings)
        {
            return new Deserializer(XmlReader.Create(stream, settings ?? new XmlReaderSettings()));
        }

        /// <summary>
        /// Reads the document's root element and hands each of its child elements to <paramref name="target"/>;
        /// the children it does not take are skipped.
        /// </summary>
        /// <param name="target">The object to read into.</param>
        /// <exception cref="XmlException">The document is not well-formed or has no root element.</exception>
        public void Deserialize(ISerializable target)
        {
            if (_Reader.MoveToContent() != XmlNodeType.Element)
                throw new XmlException("The document has no root element.");

            if (_Reader.IsEmptyElement)
            {
                _Reader.Read();
            }
            else
            {
                _Reader.ReadStartElement();
                while (_Reader.MoveToContent() != XmlNodeType.EndElement)
                {
                    if (_Reader.NodeType == XmlNodeType.Element)
                    {
                        var node = new XmlReaderNode(_Reader);
                        if (!target.Deserialize(node) || !node.IsRead)
                            _Reader.Skip();
                    }
                    else
                    {
                        _Reader.Skip();
                    }
                }
                _Reader.ReadEndElement();
            }

            while (_Reader.Read())
            {
            }
        }

        #endregion
    }
}
