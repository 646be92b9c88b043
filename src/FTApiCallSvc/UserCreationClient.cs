/*
 * Forwards each UserCreation operation to the WCF channel. Every method takes one request string
 * and returns the service's reply string as is, and each has an Async twin that returns the
 * channel's task instead of blocking. All calls share one ClientBase channel, which is created on
 * first use and must be closed or aborted by the caller.
 */
namespace FenraTo.Web.FTApiCallSvc {
    using System.ServiceModel;

    /// <summary>Client of the FT API's UserCreation service, from the web.config client endpoint.</summary>
    public partial class UserCreationClient : ClientBase<UserCreation>, UserCreation {

        /// <summary>
        /// The parameterless base constructor reads the client endpoint for the UserCreation
        /// contract from configuration. It throws if no such endpoint is configured, or if more
        /// than one is.
        /// </summary>
        public UserCreationClient() {
        }

        /// <summary>
        /// The request and the reply are opaque strings here, so building and parsing their
        /// contents is left to the caller.
        /// </summary>
        public string Login(string strRequestData) {
            return Channel.Login(strRequestData);
        }

        /// <summary>
        /// The returned task completes when the reply arrives, and communication errors or service
        /// faults surface when it is awaited.
        /// </summary>
        public System.Threading.Tasks.Task<string> LoginAsync(string strRequestData) {
            return Channel.LoginAsync(strRequestData);
        }

        /// <summary>
        /// Calls on a faulted channel throw, so after any communication exception a new client is
        /// needed before LogOff can be sent.
        /// </summary>
        public string LogOff(string strRequestData) {
            return Channel.LogOff(strRequestData);
        }

        public System.Threading.Tasks.Task<string> LogOffAsync(string strRequestData) {
            return Channel.LogOffAsync(strRequestData);
        }

        /// <summary>
        /// Like the other synchronous methods, this blocks the calling thread until the reply
        /// arrives or the binding's timeout expires.
        /// </summary>
        public string CreateRetailUser(string strRequestUserData) {
            return Channel.CreateRetailUser(strRequestUserData);
        }

        public System.Threading.Tasks.Task<string> CreateRetailUserAsync(string strRequestUserData) {
            return Channel.CreateRetailUserAsync(strRequestUserData);
        }

        public string UpdatePGLimits(string strRequestUserData) {
            return Channel.UpdatePGLimits(strRequestUserData);
        }

        public System.Threading.Tasks.Task<string> UpdatePGLimitsAsync(string strRequestUserData) {
            return Channel.UpdatePGLimitsAsync(strRequestUserData);
        }

        public string UpdateUserTemplate(string strRequestData) {
            return Channel.UpdateUserTemplate(strRequestData);
        }

        public System.Threading.Tasks.Task<string> UpdateUserTemplateAsync(string strRequestData) {
            return Channel.UpdateUserTemplateAsync(strRequestData);
        }

        public string UpdateQVLTemplate(string strRequestData) {
            return Channel.UpdateQVLTemplate(strRequestData);
        }

        public System.Threading.Tasks.Task<string> UpdateQVLTemplateAsync(string strRequestData) {
            return Channel.UpdateQVLTemplateAsync(strRequestData);
        }

        public string DealerToClientMapping(string strRequestData) {
            return Channel.DealerToClientMapping(strRequestData);
        }

        public System.Threading.Tasks.Task<string> DealerToClientMappingAsync(string strRequestData) {
            return Channel.DealerToClientMappingAsync(strRequestData);
        }

        public string FundsViewSummary(string strRequestData) {
            return Channel.FundsViewSummary(strRequestData);
        }

        public System.Threading.Tasks.Task<string> FundsViewSummaryAsync(string strRequestData) {
            return Channel.FundsViewSummaryAsync(strRequestData);
        }

        public string GetPeriodicityList(string strRequestData) {
            return Channel.GetPeriodicityList(strRequestData);
        }

        public System.Threading.Tasks.Task<string> GetPeriodicityListAsync(string strRequestData) {
            return Channel.GetPeriodicityListAsync(strRequestData);
        }

        public string UpdateRetailUser(string strRequestUserData) {
            return Channel.UpdateRetailUser(strRequestUserData);
        }

        public System.Threading.Tasks.Task<string> UpdateRetailUserAsync(string strRequestUserData) {
            return Channel.UpdateRetailUserAsync(strRequestUserData);
        }

        public string UpdateSIMCTTemplate(string strRequestUserData) {
            return Channel.UpdateSIMCTTemplate(strRequestUserData);
        }

        /// <summary>
        /// Like the other Async methods, this starts the call and returns at once, without waiting
        /// for the reply.
        /// </summary>
        public System.Threading.Tasks.Task<string> UpdateSIMCTTemplateAsync(string strRequestUserData) {
            return Channel.UpdateSIMCTTemplateAsync(strRequestUserData);
        }
    }
}
