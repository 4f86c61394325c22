namespace LicensingService
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    using LoggingTools.ServiceReference1;

    /// <summary>
    /// The product's licence state, its check with the registration server, and the encryption
    /// of the trial's start date.
    /// </summary>
    public static class Program
    {
        #region attributes

        /// <summary>
        /// The product's own key for the trial date.
        /// </summary>
        private const String SecurityKey = "ElveVel-SilveRed-Trial24";

        /// <summary>
        /// Gets or sets a value indicating whether a registered key grants access.
        /// </summary>
        public static bool IsAuthorizedToConnectedInTheApplication { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the trial grants access.
        /// </summary>
        public static bool IsAuthorizedToConnectedInDemonstrationTheApplication { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Asks the registration server, whose endpoint the host's configuration gives, whether the
        /// serial number is registered; throws when the server can't be reached.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns><c>false</c> for an empty serial number, else the server's answer.</returns>
        public static bool Verify(String serialNumber)
        {
            if (String.IsNullOrEmpty(serialNumber))
            {
                return false;
            }

            return new DramebexRegisterClient().Verify(serialNumber);
        }

        /// <summary>
        /// Encrypts the text with the product's key as base64.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="useHashing">if set to <c>true</c> the key is hashed with MD5.</param>
        public static String Encrypt(String text, bool useHashing)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(Transform(data, useHashing, true));
        }

        /// <summary>
        /// Decrypts base64 text made by Encrypt with the same useHashing.
        /// </summary>
        /// <param name="text">The encrypted text.</param>
        /// <param name="useHashing">if set to <c>true</c> the key is hashed with MD5.</param>
        public static String Decrypt(String text, bool useHashing)
        {
            byte[] data = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(Transform(data, useHashing, false));
        }

        private static byte[] Transform(byte[] data, bool useHashing, bool encrypt)
        {
            byte[] key = Encoding.UTF8.GetBytes(SecurityKey);
            if (useHashing)
            {
                using (MD5 md5 = MD5.Create())
                {
                    key = md5.ComputeHash(key);
                }
            }

            using (TripleDES tripleDes = TripleDES.Create())
            {
                tripleDes.Key = key;
                tripleDes.Mode = CipherMode.ECB;
                tripleDes.Padding = PaddingMode.PKCS7;
                ICryptoTransform transform = encrypt ? tripleDes.CreateEncryptor() : tripleDes.CreateDecryptor();
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        #endregion
    }
}
