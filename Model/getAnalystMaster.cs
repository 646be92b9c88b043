/*
 * Links an analyst's code and name to a scrip code. Strings left unset serialize as null.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getAnalystMaster
    {
        [DataMember] public string AnalystCode { get; set; }
        [DataMember] public string AnalystName { get; set; }
        [DataMember] public string ScripCode { get; set; }
    }
}
