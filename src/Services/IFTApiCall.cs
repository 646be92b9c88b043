/*
 * WCF service contract with one operation, CallFtApiSession, returning a string.
 */
using System.ServiceModel;

namespace FenraTo.Web.Services
{
    [ServiceContract]
    public interface IFTApiCall
    {
        [OperationContract]
        string CallFtApiSession();
    }

}
