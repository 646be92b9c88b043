/*
 * Declares a WCF service contract with a single operation that returns nothing.
 */
using System.ServiceModel;

namespace FenraTo.Web.Services
{
    [ServiceContract]
    public interface IServiceTest
    {
        [OperationContract]
        void DoWork();
    }
}
