namespace FrameworkTools
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Hashes the product keys before they are stored.
    /// </summary>
    public static class EncryptHelper
    {
        #region Methods

        /// <summary>
        /// The MD5 of the text's UTF-8 bytes as lower-case hex.
        /// </summary>
        /// <param name="password">The text.</param>
        public static String PasswordEncryptMD5(String password)
        {
            using (MD5 md5 = MD5.Create())
            {
                return String.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
            }
        }

        #endregion
    }
}
