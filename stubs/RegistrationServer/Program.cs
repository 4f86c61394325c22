// Stand-in for the registration server, a licence server that can't be had here. It hosts
// IDramebexRegister on basicHttpBinding at a localhost address and always refuses: Verify is false
// for every serial and Generate gives no key.
namespace RegistrationServer
{
    using System;
    using System.ServiceModel;
    using System.Threading;

    using LoggingTools.ServiceReference1;

    /// <summary>
    /// The stand-in's registration service.
    /// </summary>
    public class DramebexRegister : IDramebexRegister
    {
        public String GetData(int value)
        {
            return value.ToString();
        }

        public CompositeType GetDataUsingDataContract(CompositeType composite)
        {
            return composite;
        }

        public bool Verify(String serialNumber)
        {
            return false;
        }

        public String Generate(out String result, String macAdress, String certX509)
        {
            result = null;
            return null;
        }
    }

    /// <summary>
    /// Serves the registration service until the process is stopped.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The address that the clients' configuration names.
        /// </summary>
        public const String Address = "http://localhost:8733/DramebexRegister";

        /// <summary>
        /// Opens the service at <see cref="Address"/>.
        /// </summary>
        public static ServiceHost Open()
        {
            ServiceHost host = new ServiceHost(typeof(DramebexRegister), new Uri(Address));
            host.AddServiceEndpoint(typeof(IDramebexRegister), new BasicHttpBinding(), String.Empty);
            host.Open();
            return host;
        }

        public static void Main()
        {
            Open();
            Console.WriteLine("Registration stand-in serving at {0}", Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
