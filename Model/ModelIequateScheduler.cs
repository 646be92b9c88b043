/*
 * Describes one scheduled job: its name and URL, a start date, an hour and minute, a frequency
 * string, and an FTP location with its login.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModelIequateScheduler
    {
        [DataMember] public string JobName { get; set; }
        [DataMember] public string JobUrl { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        /// <summary>
        /// JobHour and JobMinute are plain ints, and nothing here limits them to 0-23 and 0-59.
        /// </summary>
        [DataMember] public int JobHour { get; set; }
        [DataMember] public int JobMinute { get; set; }
        [DataMember] public string Frequency { get; set; }
        [DataMember] public string FTPLocation { get; set; }
        [DataMember] public string FTPUserName { get; set; }
        [DataMember] public string FTPPassword { get; set; }
    }
}
