/*
 * Reads configuration values keyed by software type and key, and inserts or updates them.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllAppWebConfig : bllBase
    {
        public bllAppWebConfig(modUser user) : base(user)
        {
        }

        /// <summary>The keys of the software type: cKey only, or all when it is blank.</summary>
        public clsZipFile GetAppWebConfig(int nSoftwareType, string cKey)
        {
            // The key is trimmed, and a null or blank key selects every key of the type.
            return ToZipFile(GetList<modAppWebConfig>("select softwaretype, configkey, configvalue from appwebconfig where softwaretype = :type and :key in ('', configkey) order by configkey",
                Param(":type", nSoftwareType), Param(":key", (cKey ?? "").Trim())));
        }

        /// <summary>Writes the rows passed; gives back the keys of their software types.</summary>
        public clsZipFile SetAppWebConfig(List<modAppWebConfig> UpdateDataSource)
        {
            // Each row is written by its own statement: a new key is inserted, and an existing key
            // gets its value replaced.
            foreach (modAppWebConfig row in UpdateDataSource)
                ExecuteNonQuery("insert into appwebconfig values (:type, :key, :value) on conflict (softwaretype, configkey) do update set configvalue = :value",
                    Param(":type", row.SoftwareType), Param(":key", row.ConfigKey), Param(":value", row.ConfigValue));
            // Gives back every key of each software type touched, not only the rows written. An
            // empty list selects nothing.
            return ToZipFile(GetList<modAppWebConfig>("select softwaretype, configkey, configvalue from appwebconfig where softwaretype = any(:types) order by softwaretype, configkey",
                Param(":types", UpdateDataSource.Select(r => r.SoftwareType).Distinct().ToArray())));
        }
    }
}
