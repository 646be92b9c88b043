using System;
using System.Runtime.Serialization;

namespace Model.TransactionModel
{
    [Serializable, DataContract]
    public class AutoBankRecoParam
    {
    }
}
