namespace CryptoX509Library
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// This machine's identity for the registration server: its MAC addresses and its X509
    /// certificate.
    /// </summary>
    public class CertAndMacAdress
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CertAndMacAdress"/> class.
        /// </summary>
        /// <param name="certX509">Receives the first certificate of the current user's personal
        /// store as base64; stays as it is when the store holds none.</param>
        public CertAndMacAdress(ref String certX509)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                if (store.Certificates.Count > 0)
                {
                    certX509 = Convert.ToBase64String(store.Certificates[0].RawData);
                }
            }
            finally
            {
                store.Close();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The physical addresses of the network interfaces that are up, loopback left out.
        /// </summary>
        /// <returns>The addresses; empty when there is no connection.</returns>
        public static List<PhysicalAddress> StoreNetworkInterfaceAddresses()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up
                    && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(networkInterface => networkInterface.GetPhysicalAddress())
                .ToList();
        }

        #endregion
    }
}
