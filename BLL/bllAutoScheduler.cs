/*
 * Saves scheduled jobs into jobscheduler, one upsert per job keyed on jobname, so saving a job
 * whose name already exists replaces its settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllAutoScheduler : bllBase
    {
        public bllAutoScheduler(modUser user) : base(user)
        {
        }
    

        /// <summary>Saves the jobs (jobscheduler), run as the session's login.</summary>
        public string InsertData(List<ModelIequateScheduler> lstDetails)
        {
            // Values are positional, so their order must follow the table's columns. Login,
            // password and data string come from the session user, not the job, so a job runs
            // under whoever saved it last. The sum counts rows inserted or updated.
            return lstDetails.Sum(j => ExecuteNonQuery("insert into jobscheduler values (:name, :url, :start, :hr, :min, :usr, :pwd, :ds, :freq, :ftp, :fu, :fp) on conflict (jobname) do update set " +
                "(joburl, startdate, jobhour, jobminute, username, password, datastring, frequency, ftplocation, ftpusername, ftppassword) = (:url, :start, :hr, :min, :usr, :pwd, :ds, :freq, :ftp, :fu, :fp)", Param(":name", j.JobName), Param(":url", j.JobUrl),
                Param(":start", j.StartDate.Date), Param(":hr", j.JobHour), Param(":min", j.JobMinute), Param(":usr", User.UserName), Param(":pwd", User.Password), Param(":ds", User.DataString),
                Param(":freq", j.Frequency), Param(":ftp", j.FTPLocation), Param(":fu", j.FTPUserName), Param(":fp", j.FTPPassword))) + " job(s) saved";
        }
}
}
