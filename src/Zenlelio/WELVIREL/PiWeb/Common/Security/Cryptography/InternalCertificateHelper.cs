using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Zenlelio.WELVIREL.PiWeb.Common.Security.Cryptography
{
    /// <summary>
    /// Reads certificates from the certificate stores.
    /// </summary>
    public static class InternalCertificateHelper
    {
        #region Public Methods

        /// <summary>
        /// Gets the certificates of a certificate store.
        /// </summary>
        /// <param name="storeName">The name of the store.</param>
        /// <param name="storeLocation">The location of the store.</param>
        /// <param name="validOnly"><c>true</c> to return only the certificates that are valid now.</param>
        /// <returns>The certificates of the store.</returns>
        public static IEnumerable<X509Certificate2> GetCertificatesFromStore(StoreName storeName, StoreLocation storeLocation, bool validOnly)
        {
            using (var store = new X509Store(storeName, storeLocation))
            {
                store.Open(OpenFlags.ReadOnly);

                var certificates = validOnly
                    ? store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, true)
                    : store.Certificates;

                return certificates.Cast<X509Certificate2>().ToList();
            }
        }

        #endregion
    }
}
