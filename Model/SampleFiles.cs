/*
 * Pairs an option name and an exchange code with a file name, all as strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SampleFiles
    {
        [DataMember] public string OptionName { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
