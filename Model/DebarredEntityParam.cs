/*
 * Serializable data contract in the Model.Paramaters namespace rather than Model, holding a Pan,
 * entity name, order number and two dates.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Paramaters
{
    [Serializable, DataContract]
    public class DebarredEntityParam
    {
        [DataMember]
        public string Pan { get; set; }
        [DataMember]
        public string EntityName { get; set; }
        [DataMember]
        public string OrderNo { get; set; }
        /// <summary>
        /// Both dates are nullable, so either can be left unset instead of carrying
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? OrderDate { get; set; }
        [DataMember]
        public DateTime? DebarredUntil { get; set; }
    }
}
