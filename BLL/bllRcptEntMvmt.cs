/*
 * Lists one client's receipt ledger entries and moves the entries a file lists to another client.
 * The getter saves the rows with their schema as XML under a unique name in the download folder
 * and also returns them zipped; the setter reads that file back and updates each entryid in it,
 * within the user's firm.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllRcptEntMvmt : bllBase
    {
        public bllRcptEntMvmt(modUser user) : base(user)
        {
        }

        /// <summary>The client's receipt rows (types ending in R), also written as XML to vFileName.</summary>
        public clsZipFile getReceiptEntryMovement(string vClientCode, out string vFileName)
        {
            DataTable rows = GetDataTable("select entryid, voucherno, voucherdate, amount, narration from ledger where firmnumber = :firm and clientcode = :cl and vouchertype like '%R' order by voucherdate, entryid",
                Param(":firm", User.FirmNumber), Param(":cl", vClientCode ?? ""));
            vFileName = "receiptmove_" + Guid.NewGuid().ToString("N") + ".xml";
            // WriteSchema keeps the column types, so ReadXml in setReceiptEntryMovement rebuilds
            // entryid with its type.
            rows.WriteXml(getDownloadPath(vFileName), XmlWriteMode.WriteSchema);
            return ToZipFile(rows);
        }

        /// <summary>Moves the receipt rows the XML file lists to the client vClientCode.</summary>
        public bool setReceiptEntryMovement(string vReceiptSpanXmlFile, string vClientCode)
        {
            var rows = new DataTable();
            rows.ReadXml(getDownloadPath(SafeFileName(vReceiptSpanXmlFile, "")));
            // Adds up the affected rows and returns true when any entry moved. Entries already
            // under vClientCode are skipped, so running the same file again returns false.
            return rows.Rows.Cast<DataRow>().Sum(r => ExecuteNonQuery("update ledger set clientcode = :cl where firmnumber = :firm and entryid = :id and vouchertype like '%R' and clientcode <> :cl",
                Param(":cl", vClientCode ?? ""), Param(":firm", User.FirmNumber), Param(":id", r["entryid"]))) > 0;
        }
    }
}
