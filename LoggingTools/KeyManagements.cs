/*
 * Stores two strings in the current user's registry hive and builds paths for a preferences folder
 * under the user's Documents folder. One pair of static methods writes and reads a value under a
 * three-level subkey chain. A second pair writes and reads a value under a fixed subkey of another
 * top-level key. The read methods catch every exception and return a fallback instead, so a
 * missing key or value reaches callers as null or an empty string. The write methods create each
 * missing subkey on the way down before setting the value.
 */
namespace LoggingTools
{
    using System;
    using Microsoft.Win32;

    using LicensingService;

    using FrameworkTools;
    
    public class KeyManagements
    {
        #region Methods

        /// <summary>
        /// Reads the public key.
        /// </summary>
        public static string ReadPublicKey()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser;

                // OpenSubKey returns null when a subkey is missing, so the next call throws and
                // the catch turns that into a null result.
                var keyParamsTresor = key.OpenSubKey("ElveVel");
                var keyVersion = keyParamsTresor.OpenSubKey("ElveVel SilveRed Project");
                var keyParam = keyVersion.OpenSubKey("User Preferences");
                // If the value is absent, ToString throws on null and the method again returns
                // null.
                return keyParam.GetValue("Dramebex Desk").ToString();
            }
            catch (Exception)
            {
                // Null, not an empty string, is this method's signal that nothing is stored.
                return null;
            }
        }

        /// <summary>
        /// Writes the public key.
        /// </summary>
        /// <param name="publicKey">The public key.</param>
        public static void WritePublicKey(string publicKey)
        {
            try
            {
                // CreateSubKey opens the subkey if it exists and creates it otherwise, so repeated
                // writes overwrite the same value.
                RegistryKey paramsDramebexSoft = Registry.CurrentUser.CreateSubKey("ElveVel");
                RegistryKey keyVersion = paramsDramebexSoft.CreateSubKey("ElveVel SilveRed Project");
                RegistryKey keyParam = keyVersion.CreateSubKey("User Preferences");
                
                keyParam.SetValue("Dramebex Desk", publicKey);
                
                // Flush commits the changes before the top handle is closed.
                paramsDramebexSoft.Flush();
                paramsDramebexSoft.Close();
            }
            catch (Exception exception)
            {
                // A failed write is only printed to the console and is not reported to the caller.
                Console.WriteLine(exception.StackTrace);
            }
        }

        /// <summary>
        /// Reads the public key time.
        /// </summary>
        public static String ReadPublicKeyTime()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser;

                // This is a different root subkey from the public key's. The subkey and value
                // names below must match those in WritePublicKeyTime exactly, or this read finds
                // nothing.
                RegistryKey paramsDramebexSoft = Registry.CurrentUser.OpenSubKey("Identity");
                String suffixKeyVersion = "2CAE50PH-81DG-945A-1F9A-9HA78A92CBA7";
                String keyParamName = "8CAE50PH-81DG-945A-1F9A-9HA78A92CBA9";
                RegistryKey keyVersion = paramsDramebexSoft.OpenSubKey(suffixKeyVersion);

                // The `as` cast yields null instead of throwing when the stored value is not a
                // string.
                return keyVersion.GetValue(keyParamName) as String;
            }
            catch (Exception)
            {
                // On failure this returns an empty string, unlike ReadPublicKey. Callers test with
                // IsNullOrEmpty, so both null and empty mean "not stored".
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes the public key time.
        /// </summary>
        /// <param name="publicKey">The public key.</param>
        public static void WritePublicKeyTime(string publicKey)
        {
            // There is no try/catch here, so registry failures propagate to the caller.
            RegistryKey paramsDramebexSoft = Registry.CurrentUser.CreateSubKey("Identity");

            String suffixKeyVersion = "2CAE50PH-81DG-945A-1F9A-9HA78A92CBA7";
            String keyParamName = "8CAE50PH-81DG-945A-1F9A-9HA78A92CBA9";
            RegistryKey keyVersion = paramsDramebexSoft.CreateSubKey(suffixKeyVersion);
            keyVersion.SetValue(keyParamName, publicKey);
            
            keyVersion.Flush();
            keyVersion.Close();
        }

        #endregion

        #region attributes

        /// <summary>
        /// The configuration name file
        /// </summary>
        public const String ConfigNameFile = "ConfigurationFile.xml";
        /// <summary>
        /// configurationFile directory
        /// </summary>
        protected const string configurationFile = "ConfigurationFile";
        /// <summary>
        /// Static initializers run in textual order, so this field is set before configurationDir,
        /// which appends to it.
        /// </summary>
        public static string DramebexDesktopFolder =
            Environment.GetFolderPath(
                Environment.SpecialFolder.Personal) + "\\ElveVel Preferences";

        /// <summary>
        /// Account configuration directory
        /// </summary>
        protected static String configurationDir = DramebexDesktopFolder + @"\Configurations";

        #endregion
    }
}
