using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBackOffice : bllBase
    {
        public bllBackOffice(modUser user) : base(user)
        {
        }

        // TODO getBackOfficeI (MasterService.getldBackOfficeI in MasterService.7.svc.cs)
        public clsZipFile getBackOfficeI(string tcClientCode, string tcClientName)
        {
            throw new NotImplementedException();
        }

        // TODO getBackOfficeII (MasterService.getldBackOfficeII in MasterService.7.svc.cs)
        public clsZipFile getBackOfficeII(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getBackOfficeIII (MasterService.getldBackOfficeIII in MasterService.7.svc.cs)
        public clsZipFile getBackOfficeIII(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getBasicDataIV (MasterService.getBasicDataIV in MasterService.7.svc.cs)
        public clsZipFile getBasicDataIV(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokerage (MasterService.getBrokerage in MasterService.7.svc.cs)
        public clsZipFile getBrokerage(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getClientStatus (MasterService.getClientStatus in MasterService.7.svc.cs)
        public clsZipFile getClientStatus(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getGenOptionI (MasterService.getGenOptI in MasterService.7.svc.cs)
        public clsZipFile getGenOptionI(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getGenOptionII (MasterService.getGenOptII in MasterService.7.svc.cs)
        public clsZipFile getGenOptionII(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getGenOptionIII (MasterService.getGenOptIII in MasterService.7.svc.cs)
        public clsZipFile getGenOptionIII(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getGenOptionIV (MasterService.getGenOptIV in MasterService.7.svc.cs)
        public clsZipFile getGenOptionIV(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getGenOptionV (MasterService.getGenOptV in MasterService.7.svc.cs)
        public clsZipFile getGenOptionV(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getGenOptionVI (MasterService.getGenOptVI in MasterService.7.svc.cs)
        public clsZipFile getGenOptionVI(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getJointHolder (MasterService.getJointHolder in MasterService.7.svc.cs)
        public clsZipFile getJointHolder(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getReferenceMaster (MasterService.getReferenceDetails in MasterService.7.svc.cs)
        public clsZipFile getReferenceMaster(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getSmsInfo (MasterService.getSmsInfo in MasterService.7.svc.cs)
        public clsZipFile getSmsInfo(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getUccDetails (MasterService.getUccMastDetails in MasterService.7.svc.cs)
        public clsZipFile getUccDetails(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getUserDefine (MasterService.getUserDefine in MasterService.7.svc.cs)
        public clsZipFile getUserDefine(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getUserDefineDetailII (MasterService.getUserDefineDetailII in MasterService.7.svc.cs)
        public clsZipFile getUserDefineDetailII(string tcClientCode)
        {
            throw new NotImplementedException();
        }
    }
}
