/*
 * Serializable record of one job run; JobCode is a plain int here rather than the JobCodes enum.
 */
using System;

namespace CloudBLL.BLL
{
    [Serializable]
    public class JobHistoryInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int LastResult { get; set; }
        public DateTime NextStartDate { get; set; }
        public int JobCode { get; set; }
    }
}
