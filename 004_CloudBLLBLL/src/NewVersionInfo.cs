/*
 * Serializable description of an available agent version: its version string, download URL and
 * build date, set beside the caller's own build date, plus an upload-permission flag.
 */
using System;

namespace CloudBLL.BLL
{
    [Serializable]
    public class NewVersionInfo
    {
        public string NewAgentVersion { get; set; }
        public string NewAgentVersionURL { get; set; }
        public DateTime NewAgentVersionBuildDate { get; set; }
        public DateTime YourAgentVersionBuildDate { get; set; }
        public bool CanUploadRevisions { get; set; }
    }
}
