using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllStockLimit : bllBase
    {
        public bllStockLimit(modUser user) : base(user)
        {
        }

        // TODO getStockLimitDetails (MasterService.getStockLimitDetails in QweryDataService.cs)
        public clsZipFile getStockLimitDetails(DateTime tdTransactionDate, out string tcXmlFileName, bool tlExport)
        {
            tcXmlFileName = default(string);
            throw new NotImplementedException();
        }
    }
}
