/*
 * Holds the run fields of JobHistoryInfo without Id and Name, and is not marked serializable.
 */
using System;

namespace CloudBLL.BLL
{
    public class LastJobHistoryInfo
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int LastResult { get; set; }
        public DateTime NextStartDate { get; set; }
        public int JobCode { get; set; }
    }
}
