/*
 * Holds the single setting that turns on server-based licensing and reads it from an XML file
 * under the base directory. Load looks for LicenseConfiguration.xml there and always returns an
 * instance. A missing or unreadable file leaves EnableServerBasedLicensing at its default of
 * false. Serialize and Deserialize use the same element name, EnableServerBasedLicensing, for that
 * setting.
 */
namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Infrastructure.PiWeb
    {
    using System;
    using System.IO;
    using System.Xml.Serialization;

    using log4net;
    using Common.Environment;
    using Serialization.Xml;

    /// <summary>
    /// Instances of this class describe the license configuration.
    /// </summary>
    [XmlRoot("LicenseConfiguration")]
    public sealed class PiWebLicenseConfiguration : ISerializable
        {
        private static readonly ILog Log = LogManager.GetLogger(nameof(PiWebLicenseConfiguration));

        #region Public properties

        /// <summary>
        /// With this configuration you can enable server based licensing.
        /// </summary>
        public bool EnableServerBasedLicensing { get; set; }

        #endregion

        #region Static public methods

        /// <summary>
        /// Load the license configuration file from the <see cref="Directories.PiWebBaseDirectory"/> folder.
        /// </summary>
        /// <returns>the license configuration</returns>
        public static PiWebLicenseConfiguration Load()
            {
            PiWebLicenseConfiguration configuration = null;

            string filename = Path.Combine(Directories.PiWebBaseDirectory, "LicenseConfiguration.xml");
            if (File.Exists(filename))
                {
                configuration = LoadFrom(filename);
                }

            // LoadFrom never returns null, so this fallback applies only when the file does not
            // exist.
            return configuration ?? new PiWebLicenseConfiguration();
            }

        #endregion

        #region Static locals

        private static PiWebLicenseConfiguration LoadFrom(string path)
            {
            PiWebLicenseConfiguration configuration = new PiWebLicenseConfiguration();
            try
                {
                if (File.Exists(path))
                    {
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                        // Deserialization fills the instance created above in place, so after a
                        // failure the caller still gets an object holding defaults or whatever was
                        // set before the error.
                        Deserializer.CreateXmlStreamDeserializer(stream, null).Deserialize(configuration);
                        }
                    }
                }
            catch (Exception ex)
                {
                // Errors are logged, not rethrown. The caller receives the instance as it stands,
                // and server licensing stays off unless it was already read as true.
                Log.Error("Exception while loading a LicenseConfiguration from path: " + path, ex);
                }

            return configuration;
            }

        #endregion

        #region Implementation of ISerializable

        /// <inheritdoc />
        public void Serialize(IWritableNode node)
            {
            node.WriteStartElementWithVersion("LicenseConfiguration", new Version(1, 0));
            node.WriteBooleanElement("EnableServerBasedLicensing", EnableServerBasedLicensing);
            node.PopNode();
            }

        /// <inheritdoc />
        public bool Deserialize(IReadableNode node)
            {
            switch (node.Name)
                {
                case "EnableServerBasedLicensing":
                    EnableServerBasedLicensing = node.ReadBooleanElement();
                    return true;
                default:
                    // Any other element name is reported as not handled and leaves the setting
                    // unchanged.
                    return false;
                }
            }

        #endregion
        }
    }
