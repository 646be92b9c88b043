/*
 * Logs a finished job by copying its name, status and remarks into BLLIequateScheduler's log type
 * and passing that on.
 */
using Model;

namespace BLL
{
    public class BLLValtetoScheduler : bllBase
    {
        public BLLValtetoScheduler(modUser user) : base(user)
        {
        }

        /// <summary>Records the run in the finished-job table, as BLLIequateScheduler.InsertFinishedJobDetails does.</summary>
        public string InsertFinishedJobDetails(ValtetoFinishJobLog log)
        {
            // StartDate is set to the local time at which this call runs.
            return new BLLIequateScheduler(User).InsertFinishedJobDetails(new IequateFinishJobLog { JobName = log.JobName, Status = log.Status, JobRemarks = log.JobRemarks, StartDate = System.DateTime.Now });
        }
    }
}
