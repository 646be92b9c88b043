using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Model;

namespace BLL
{
    /// <summary>The business side of Service1: login, queries, layouts, audits, payment requests, jobs, exports and reports.</summary>
    public partial class bllService1 : bllBase
    {
        public bllService1(modUser user) : base(user)
        {
        }
    }
}
