namespace LoggingTools.ServiceReference1
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The registration service's data contract, which GetDataUsingDataContract takes and returns.
    /// </summary>
    [DataContract]
    public partial class CompositeType
    {
    }
}
