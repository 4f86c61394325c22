namespace LoggingTools.ServiceReference1 {
    using System;
    using System.Xml.Serialization;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.IDramebexRegister")]
    public interface IDramebexRegister
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDramebexRegister/GetData", ReplyAction="http://tempuri.org/IDramebexRegister/GetDataResponse")]
        string GetData(int value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDramebexRegister/GetDataUsingDataContract", ReplyAction="http://tempuri.org/IDramebexRegister/GetDataUsingDataContractResponse")]
        LoggingTools.ServiceReference1.CompositeType GetDataUsingDataContract(LoggingTools.ServiceReference1.CompositeType composite);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDramebexRegister/Verify", ReplyAction="http://tempuri.org/IDramebexRegister/VerifyResponse")]
        bool Verify(string serialNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDramebexRegister/Generate", ReplyAction="http://tempuri.org/IDramebexRegister/GenerateResponse")]
        string Generate(out string result, string macAdress, string certX509);
    }
}
