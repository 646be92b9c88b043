/*
 * Pairs an instrument code with its name, both as strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class InstrumentMaterParam
    {
        [DataMember]
        public string InstrumentCode { get; set; }
        [DataMember]
        public string InstrumentName { get; set; }
    }
}
