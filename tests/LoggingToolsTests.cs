/*
 * Exercises the licensing pieces: Program.Verify against a registration server opened inside the
 * test, key storage through KeyManagements, the trial-date cipher, and the MD5 hex helper. The
 * static constructor runs once before any test. The registry test saves the machine's existing key
 * and trial date, then puts them back.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ServiceModel;
using FrameworkTools;
using LicensingService;
using LoggingTools;
using LoggingTools.ServiceReference1;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The registration screen's licence check and trial, and the key storage.
    /// </summary>
    public class LoggingToolsTests
    {
        /// <summary>
        /// Mono looks a configured contract up by scanning the types of every loaded assembly, and
        /// the scan fails on an assembly with WPF types: this hands it the contract beforehand.
        /// </summary>
        static LoggingToolsTests()
        {
            Assembly serviceModel = typeof(ServiceHost).Assembly;
            Type namedConfigType = serviceModel.GetType("System.ServiceModel.Configuration.NamedConfigType");
            // When System.ServiceModel has no such internal type, nothing is patched.
            if (namedConfigType == null) return;
            object contract = Activator.CreateInstance(namedConfigType, true);
            // Category is set through Enum.ToObject because its enum type is reachable here only
            // by reflection.
            namedConfigType.GetProperty("Name").SetValue(contract, "ServiceReference1.IDramebexRegister");
            PropertyInfo category = namedConfigType.GetProperty("Category");
            category.SetValue(contract, Enum.ToObject(category.PropertyType, 1));
            namedConfigType.GetProperty("Type").SetValue(contract, typeof(IDramebexRegister));
            // Adding the entry to this private static cache lets later lookups find the contract
            // without scanning assemblies.
            FieldInfo cache = serviceModel.GetType("System.ServiceModel.Configuration.ConfigUtil")
                .GetField("cached_named_config_types", BindingFlags.NonPublic | BindingFlags.Static);
            ((IList)cache.GetValue(null)).Add(contract);
        }

        [Fact]
        public void LicenceCheckRefusesThroughTheRegistrationServer()
        {
            using (ServiceHost host = RegistrationServer.Program.Open())
            {
                // An empty serial returns false before any client is made, so only the first call
                // reaches the server.
                Assert.False(Program.Verify("ABCDE-12345"));
                Assert.False(Program.Verify(string.Empty));

                DramebexRegisterClient client = new DramebexRegisterClient();
                Assert.Equal("7", client.GetData(7));
                Assert.NotNull(client.GetDataUsingDataContract(new CompositeType()));
                Assert.Null(client.Generate(out string result, "00-11-22-33-44-55", string.Empty));
                client.Close();
            }

            // Once the host is disposed nothing listens at the address, so Verify fails with a
            // CommunicationException or a type derived from it.
            Assert.ThrowsAny<CommunicationException>(() => Program.Verify("ABCDE-12345"));
        }

        [Fact]
        public void KeyAndTrialDateRoundTripThroughTheRegistry()
        {
            string keyBefore = KeyManagements.ReadPublicKey();
            string trialBefore = KeyManagements.ReadPublicKeyTime();
            try
            {
                // The date text depends on the current culture. The test only needs the encrypted
                // string to come back unchanged.
                string expired = Program.Encrypt(new DateTime(2000, 1, 1).ToString(), false);
                KeyManagements.WritePublicKeyTime(expired);
                KeyManagements.WritePublicKey(EncryptHelper.PasswordEncryptMD5("ABCDE-12345"));

                Assert.Equal(expired, KeyManagements.ReadPublicKeyTime());
                Assert.Equal(EncryptHelper.PasswordEncryptMD5("ABCDE-12345"), KeyManagements.ReadPublicKey());
            }
            finally
            {
                // Puts back what was stored, so that no real key or trial date is lost.
                Registry.CurrentUser.DeleteSubKeyTree(@"Identity\2CAE50PH-81DG-945A-1F9A-9HA78A92CBA7", false);
                using (RegistryKey preferences = Registry.CurrentUser.OpenSubKey(@"ElveVel\ElveVel SilveRed Project\User Preferences", true))
                {
                    preferences.DeleteValue("Dramebex Desk", false);
                }

                // An empty or missing trial date stays deleted, while a key is written back
                // whenever one was read, even an empty one.
                if (!string.IsNullOrEmpty(trialBefore)) KeyManagements.WritePublicKeyTime(trialBefore);
                if (keyBefore != null) KeyManagements.WritePublicKey(keyBefore);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TrialDateEncryptionRoundTrips(bool useHashing)
        {
            string date = new DateTime(2026, 12, 13, 10, 30, 0).ToString();

            // With useHashing false, the 24 UTF-8 bytes of the product key serve as the TripleDES
            // key directly. With true, their 16-byte MD5 serves instead.
            string stored = Program.Encrypt(date, useHashing);

            Assert.NotEqual(date, stored);
            Assert.Equal(date, Program.Decrypt(stored, useHashing));
        }

        [Fact]
        public void PasswordEncryptMD5GivesTheHexDigest()
        {
            // The expected value is the standard MD5 of "abc": 32 lower-case hex digits, two per
            // byte.
            Assert.Equal("9098b617171e5464c43a69093fed6963", EncryptHelper.PasswordEncryptMD5("abc"));
        }
    }
}
