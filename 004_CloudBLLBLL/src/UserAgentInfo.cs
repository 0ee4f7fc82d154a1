/*
 * Mutable struct pairing an agent Guid with its last execution time.
 */
using System;

namespace CloudBLL.BLL
{
    public struct UserAgentInfo
    {
        public Guid AgentId;
        public DateTime LastExecuteDate;
    }
}
