/*
 * Kinds of quota value, with Unknown as the zero default.
 */
using System;

namespace CloudBLL.BLL
{
    public enum QuotaType
    {
        Unknown = 0,
        Boolean = 1,
        Number = 2,
        Size = 3,
        Period = 4
    }
}
