/*
 * Serializable severity levels numbered upward from Information at zero to Error.
 */
using System;

namespace CloudBLL.BLL
{
    [Serializable]
    public enum Severity
    {
        Information = 0,
        Warning = 1,
        CriticalWarning = 2,
        Error = 3,
    }
}
