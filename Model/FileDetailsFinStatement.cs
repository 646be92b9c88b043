/*
 * Serializable data contract for one file: its name, an int file type, a copy count and a company
 * name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FileDetailsFinStatement
    {
        [DataMember] public string FileName { get; set; }
        [DataMember] public int FileType { get; set; }
        /// <summary>
        /// Copies is zero unless the caller sets it.
        /// </summary>
        [DataMember] public int Copies { get; set; }
        [DataMember] public string CompanyName { get; set; }
    }
}
