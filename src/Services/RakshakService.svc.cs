/*
 * A per-call WCF endpoint that returns a client snapshot as a Model.clsZipFile. Each request
 * builds a new instance, which loads the current user and three backend settings from
 * configuration, then hands the request and those settings to BLL.BLLRakshak.
 */
using System;

namespace FenraTo.Web.Services
{
    [SilverlightFaultBehavior]
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [System.ServiceModel.ServiceContract(Namespace = "")]
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall)]
    public class RakshakService
    {

        #region PlaceHolder

        /// <summary>
        /// Filled in the constructor and given both to WebConfigVal and to the BLLRakshak object.
        /// </summary>
        private Model.modUser myUser = null;
        private string gsBackendLocal = string.Empty;
        private string gsFoBackendLocal = string.Empty;
        private string gsMonuBackendLocal = string.Empty;

        #endregion PlaceHolder

        #region Constructors
        
        /// <summary>
        /// Because the service is PerCall, this runs once for every request. The user is fetched
        /// first because WebConfigVal takes it as an argument for each of the three key lookups.
        /// </summary>
        public RakshakService() {
            myUser = AppUser.GetUserObj();
        
            gsBackendLocal = BLL.bllBase.WebConfigVal(myUser, "cDbfLocal");
            gsFoBackendLocal = BLL.bllBase.WebConfigVal(myUser, "fo_backend_local");
            gsMonuBackendLocal = BLL.bllBase.WebConfigVal(myUser, "monu_backend_local");
        }
        
        #endregion Constructors

        #region Methods

        
        /// <summary>
        /// Passes the caller's five arguments on unchanged and appends the three values read in the
        /// constructor. The BLL call fills vError, which goes straight back to the client through
        /// the out parameter.
        /// </summary>
        [System.ServiceModel.FaultContract(typeof(String))]
        [System.ServiceModel.OperationContract]
        public Model.clsZipFile getClientSnapShot(DateTime vTransactionDate,string vClientCode,string vBranchCode,bool vIncludespan,bool vUseFoQuery, out string vError) {
            return new BLL.BLLRakshak(myUser).getClientSnapShot(vTransactionDate,vClientCode,vBranchCode,vIncludespan,vUseFoQuery,gsBackendLocal,gsFoBackendLocal,gsMonuBackendLocal, out vError);
        }
        
        #endregion Methods
    }
}
