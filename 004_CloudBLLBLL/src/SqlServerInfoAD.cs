/*
 * Server entry with id, display name, agent Guid and a DatabaseInfoAD list; Databases is not
 * created here.
 */
using System;
using System.Collections.Generic;

using UMS.SharedTypes;

namespace CloudBLL.BLL
{
    public class SqlServerInfoAD
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
        public Guid AgentId { get; set; }
        public List<DatabaseInfoAD> Databases { get; set; }
    }
}
