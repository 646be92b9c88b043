namespace FenraTo.Web.BradeLinService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="BradeLinService.IService")]
    public interface IService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/GetADID", ReplyAction="http://tempuri.org/IService/GetADIDResponse")]
        string GetADID(string userid, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/GetADID", ReplyAction="http://tempuri.org/IService/GetADIDResponse")]
        System.Threading.Tasks.Task<string> GetADIDAsync(string userid, string password);
    }
}
