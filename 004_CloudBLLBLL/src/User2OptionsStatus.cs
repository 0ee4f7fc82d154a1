/*
 * Serializable status values; zero, the default, is Unknown, not Inactive.
 */
using System;

namespace CloudBLL.BLL
{
    [Serializable]
    public enum User2OptionsStatus
    {
        Unknown = 0,
        Active = 1,
        Inactive = 2,
        Pending = 3
    }
}
