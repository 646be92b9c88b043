/*
 * Describes one bank reconciliation import candidate: a selection flag, account, bank, file names,
 * type, import date and owner code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BankRecoImportSC
    {
        /// <summary>
        /// NSelect defaults to false, so a row is unselected unless the caller sets it.
        /// </summary>
        [DataMember] public bool NSelect { get; set; }
        [DataMember] public string CACCOUNTNO { get; set; }
        [DataMember] public string CBANKNAME { get; set; }
        /// <summary>
        /// CFILENAME, NEWFILENAME and tcOrignalfilename are three separate file name strings, and
        /// none is derived from the others here.
        /// </summary>
        [DataMember] public string CFILENAME { get; set; }
        [DataMember] public string NEWFILENAME { get; set; }
        [DataMember] public string FileType { get; set; }
        [DataMember] public DateTime DBANKRECOIMPORTDATE { get; set; }
        [DataMember] public string OOWNCODE { get; set; }
        [DataMember] public string tcOrignalfilename { get; set; }
    }
}
