/*
 * Lists trade contracts (trades grouped by client, contract number and trade date) together with
 * whether each is marked signed, shows the trades of chosen contracts, and marks contracts signed.
 * Signatures are kept in digitalcontract and joined to trades on firm, client, contract and date.
 * Keys turns a list of contracts into three parallel arrays, which DigtalContract and
 * DigtalContractSave unnest back into rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllDigitalContract : bllBase
    {
        public bllDigitalContract(modUser user) : base(user)
        {
        }

        /// <summary>Contracts (trades by client, contract number and date) of the dates and client ('' all): lcSelect S only signed ones, U only unsigned.</summary>
        DataTable Read(bool byClient, string clientCode, DateTime start, DateTime end, string select)
        {
            // Each contract's value is sum(quantity × rate), and signedon is null when the left
            // join finds no signature. Trades without a contract number are left out, and a client
            // of '' matches all. A select of 's' or 'S' keeps signed contracts, 'u' or 'U' keeps
            // unsigned ones, and anything else keeps all. Per client, count(signedon) counts only
            // the signed contracts, because count skips nulls.
            return GetDataTable(@"with k as (select t.clientcode, t.contractno, t.tradedate, sum(t.quantity * t.rate) as value, max(d.signedon) as signedon
 from trades t left join digitalcontract d on d.firmnumber = t.firmnumber and d.clientcode = t.clientcode and d.contractno = t.contractno and d.tradedate = t.tradedate
 where t.firmnumber = :firm and t.contractno is not null and t.tradedate between :sd and :ed and :client in ('', t.clientcode) group by 1, 2, 3)
 select " + (byClient ? "clientcode, count(*) as contracts, count(signedon) as signed" : "*") + " from k where upper(:sel) not in ('S', 'U') or (signedon is not null) = (upper(:sel) = 'S') " +
                (byClient ? "group by 1 " : "") + "order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":sd", start.Date), Param(":ed", end.Date), Param(":client", clientCode ?? ""), Param(":sel", select ?? ""));
        }

        public clsZipFile getDigitalContract(string Clientcode, DateTime StartDate, DateTime EndDate, string lcSelect)
        {
            return ToZipFile(Read(false, Clientcode, StartDate, EndDate, lcSelect));
        }

        /// <summary>The clients with contracts as getDigitalContract selects them: their count and how many are signed.</summary>
        public clsZipFile getDigitalContractClient(DateTime StartDate, DateTime EndDate, string tcClientCode, string lcSelect)
        {
            return ToZipFile(Read(true, tcClientCode, StartDate, EndDate, lcSelect));
        }

        /// <summary>The trades of the contracts listed.</summary>
        public clsZipFile DigtalContract(List<DigitalContract> _DigCont)
        {
            // unnest pairs the arrays by index, so row i is client i, contract i and date i of the
            // list. The trades come ordered by client, contract and trade id.
            return ToZipFile(GetDataTable("select t.clientcode, t.contractno, t.tradedate, t.scripcode, t.quantity, t.rate, t.brokerage from trades t join unnest(:c, :n, :d) as k(c, n, d) " +
                "on t.clientcode = k.c and t.contractno = k.n and t.tradedate = k.d where t.firmnumber = :firm order by 1, 2, t.tradeid", Keys(_DigCont)));
        }

        /// <summary>Records the contracts listed as signed now by the user; the rows saved.</summary>
        public clsZipFile DigtalContractSave(List<DigitalContract> _DigCont)
        {
            // The insert lists no columns, so it follows the table's column order. For an already
            // signed contract, the signer and the time are overwritten with the current user and
            // now(). The returned rows are those saved.
            return ToZipFile(GetDataTable("insert into digitalcontract select :firm, c, n, d, :usr, now() from unnest(:c, :n, :d) as k(c, n, d) on conflict (firmnumber, clientcode, contractno, tradedate) " +
                "do update set signedby = excluded.signedby, signedon = excluded.signedon returning clientcode, contractno, tradedate, signedby",
                Keys(_DigCont).Concat(new[] { Param(":usr", User.UserName) }).ToArray()));
        }

        OracleParameter[] Keys(List<DigitalContract> list)
        {
            // The arrays are built in list order, which keeps each index one contract. Trade dates
            // are cut to the day, as Read does with its date range.
            return new[] { Param(":firm", User.FirmNumber), Param(":c", list.Select(k => k.ClientCode).ToArray()), Param(":n", list.Select(k => k.ContractNo).ToArray()),
                Param(":d", list.Select(k => k.TradeDate.Date).ToArray()) };
        }
    }
}
