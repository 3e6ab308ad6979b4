using System;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.LicensingClient.Core.Licenses
{
    /// <summary>
    /// A license whose options are consumed from an <see cref="ILicenseOptionRepository"/> when they
    /// are queried, and released when the license is disposed.
    /// </summary>
    public sealed class FloatingLicense : ILicense
    {
        #region Fields

        private readonly ILicenseOptionRepository _Repository;

        private readonly Dictionary<string, ILicenseOptionHandle> _Handles = new Dictionary<string, ILicenseOptionHandle>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="repository">The repository the options are consumed from.</param>
        /// <param name="properties">The properties of this license.</param>
        /// <param name="licenseSource">The origin of the license.</param>
        public FloatingLicense(ILicenseOptionRepository repository, LicenseProperties properties, string licenseSource)
        {
            _Repository = repository ?? throw new ArgumentNullException(nameof(repository));
            Licensee = (properties ?? throw new ArgumentNullException(nameof(properties))).Licensee;
            LicenseSource = licenseSource;
        }

        #endregion

        #region Implementation of ILicense

        /// <inheritdoc />
        public string Licensee { get; }

        /// <inheritdoc />
        public string LicenseSource { get; }

        /// <inheritdoc />
        public DateTimeOffset? ExpirationDate => null;

        /// <inheritdoc />
        public ICollection<string> LicenseFlags { get; } = new string[0];

        /// <inheritdoc />
        public bool QueryLicenseOption(string option)
        {
            lock (_Handles)
            {
                if (HasLicenseOption(option))
                {
                    return true;
                }

                if (_Handles.TryGetValue(option, out ILicenseOptionHandle invalidHandle))
                {
                    invalidHandle.Dispose();
                }

                ILicenseOptionHandle handle = _Repository.ConsumeLicenseOption(option);
                _Handles[option] = handle;
                return handle.IsValid();
            }
        }

        /// <inheritdoc />
        public bool HasLicenseOption(string option)
        {
            lock (_Handles)
            {
                return _Handles.TryGetValue(option, out ILicenseOptionHandle handle) && handle.IsValid();
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            lock (_Handles)
            {
                foreach (ILicenseOptionHandle handle in _Handles.Values)
                {
                    handle.Dispose();
                }

                _Handles.Clear();
            }

            _Repository.Dispose();
        }

        #endregion
    }
}
