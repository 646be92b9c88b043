/*
 * Wraps the IService WCF contract. Both methods pass the user ID and password to the channel and
 * return its string reply unchanged.
 */
namespace FenraTo.Web.BradeLinService {
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>Client of the AD login service (IService).</summary>
    public partial class ServiceClient : ClientBase<IService>, IService {

        /// <summary>
        /// The constructor does not contact the service, so connection errors only surface at the
        /// first call.
        /// </summary>
        public ServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }

        public string GetADID(string userid, string password) {
            return Channel.GetADID(userid, password);
        }

        public System.Threading.Tasks.Task<string> GetADIDAsync(string userid, string password) {
            return Channel.GetADIDAsync(userid, password);
        }
    }
}
