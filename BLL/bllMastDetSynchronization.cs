using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllMastDetSynchronization : bllBase
    {
        /// <summary>What each flag compares, a value a client and firm: the address, the UCC (name and PAN), the e-mail,
        /// the user-defined fields (clientuserdefined), the control options (category, active, NRI, NRO) and the remissier details (its sub-broker variations).</summary>
        static readonly string[] Compared =
        {
            "select firmnumber, clientcode, concat_ws('|', address, city, state, pincode) as v from clientmaster",
            "select firmnumber, clientcode, concat_ws('|', clientname, pan) as v from clientmaster",
            "select firmnumber, clientcode, lower(email) as v from clientmaster",
            "select firmnumber, clientcode, concat_ws('|', field1, field2, field3, volumecode, brokercode) as v from clientuserdefined",
            "select firmnumber, clientcode, concat_ws('|', category, active, isnri, nroaccount) as v from clientmaster",
            "select firmnumber, clientcode, string_agg(concat_ws(':', subbrokercode, exchange, sharepercent), ',' order by subbrokercode, exchange) as v from subbrokvariation group by 1, 2"
        };

        public bllMastDetSynchronization(modUser user) : base(user)
        {
        }

        /// <summary>For each flag set, the clients held in more than one of the firms of tcCompFilter (comma-separated; all when empty) whose compared
        /// detail differs between those firms (a firm without the detail counts as empty); null for a flag not set.</summary>
        public modMastDetSynch GetSynchDetails(string tcCompFilter, int tcncliadddet, int tcncliuccdet, int tcncliemaildet, int tcncliuserdeffield, int tcnclicontropt, int tcncliremissierdet)
        {
            string[] firms = (tcCompFilter ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Func<int, int, List<string>> differing = (flag, i) => flag == 0 ? null : GetDataTable("select c.clientcode from clientmaster c left join (" + Compared[i] +
                ") s using (firmnumber, clientcode) where cardinality(:firms) = 0 or c.firmnumber = any(:firms) group by 1 having count(*) > 1 and count(distinct coalesce(s.v, '')) > 1 order by 1",
                Param(":firms", firms)).Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
            return new modMastDetSynch
            {
                Address = differing(tcncliadddet, 0), Ucc = differing(tcncliuccdet, 1), Email = differing(tcncliemaildet, 2),
                UserDefined = differing(tcncliuserdeffield, 3), ControlOptions = differing(tcnclicontropt, 4), Remissier = differing(tcncliremissierdet, 5)
            };
        }

        public clsZipFile getFirm()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by 1"));
        }
    }
}
