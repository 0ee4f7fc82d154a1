/*
 * Same shape as SqlServerInfoAD but listing DatabaseInfoADString items; Databases likewise starts
 * null.
 */
using System;
using System.Collections.Generic;

using UMS.SharedTypes;

namespace CloudBLL.BLL
{
    public class SqlServerInfoADString
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
        public Guid AgentId { get; set; }
        public List<DatabaseInfoADString> Databases { get; set; }
    }
}
