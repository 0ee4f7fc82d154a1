/*
 * Enumerations for plan options: the option type, who created it, the exact option code and a
 * plan-to-option link status. Each enum starts at Unknown 0, which is also its default.
 */
using System;

namespace CloudBLL.BLL
{
    [Serializable]
    public enum OptionTypes
    {
        Unknown = 0,
        StorageSpace = 1,
        ServersCount = 2
    }

    /// <summary>
    /// These numbers differ from CreatedByType, where System is 1, Admin 2 and Customer 3, so
    /// casting between the two by value does not match.
    /// </summary>
    [Serializable]
    public enum OptionCreatedByTypes
    {
        Unknown = 0,
        Admin = 1,
        User = 2
    }

    /// <summary>
    /// Member names read as tier, billing period, option kind and size, but the numbers do not
    /// follow size: Standard monthly 25Gb is 1 while Standard monthly 200Gb is 41.
    /// </summary>
    [Serializable]
    public enum OptionCodes
    {
        Unknown = 0,
        Standard_Monthly_StorageSpace_25Gb = 1,
        Standard_Monthly_StorageSpace_50Gb = 2,
        Standard_Monthly_StorageSpace_100Gb = 3,
        Standard_Monthly_StorageSpace_250Gb = 4,
        Standard_Monthly_StorageSpace_500Gb = 5,
        Standard_Monthly_StorageSpace_1000Gb = 6,

        Standard_Yearly_StorageSpace_25Gb = 7,
        Standard_Yearly_StorageSpace_50Gb = 8,
        Standard_Yearly_StorageSpace_100Gb = 9,
        Standard_Yearly_StorageSpace_250Gb = 10,
        Standard_Yearly_StorageSpace_500Gb = 11,
        Standard_Yearly_StorageSpace_1000Gb = 12,

        Professional_Monthly_StorageSpace_100Gb = 13,
        Professional_Monthly_StorageSpace_250Gb = 14,
        Professional_Monthly_StorageSpace_500Gb = 15,
        Professional_Monthly_StorageSpace_1000Gb = 16,

        Professional_Yearly_StorageSpace_100Gb = 17,
        Professional_Yearly_StorageSpace_250Gb = 18,
        Professional_Yearly_StorageSpace_500Gb = 19,
        Professional_Yearly_StorageSpace_1000Gb = 20,

        Enterprise_Monthly_StorageSpace_200Gb = 21,
        Enterprise_Monthly_StorageSpace_250Gb = 22,
        Enterprise_Monthly_StorageSpace_500Gb = 23,
        Enterprise_Monthly_StorageSpace_1000Gb = 24,

        Enterprise_Yearly_StorageSpace_100Gb = 25,
        Enterprise_Yearly_StorageSpace_250Gb = 26,
        Enterprise_Yearly_StorageSpace_500Gb = 27,
        Enterprise_Yearly_StorageSpace_1000Gb = 28,

        /// <summary>
        /// The agent options sit at 29 to 40, between the storage groups, so a numeric range such
        /// as 1 to 48 mixes storage codes and agent codes.
        /// </summary>
        Standard_Monthly_NumberOfAvailableAgents_3 = 29,
        Standard_Yearly_NumberOfAvailableAgents_3 = 30,
        Professional_Monthly_NumberOfAvailableAgents_3 = 31,
        Professional_Yearly_NumberOfAvailableAgents_3 = 32,
        Enterprise_Monthly_NumberOfAvailableAgents_3 = 33,
        Enterprise_Yearly_NumberOfAvailableAgents_3 = 34,

        Standard_Monthly_NumberOfAvailableAgents_MoreServers = 35,
        Standard_Yearly_NumberOfAvailableAgents_MoreServers = 36,
        Professional_Monthly_NumberOfAvailableAgents_MoreServers = 37,
        Professional_Yearly_NumberOfAvailableAgents_MoreServers = 38,
        Enterprise_Monthly_NumberOfAvailableAgents_MoreServers = 39,
        Enterprise_Yearly_NumberOfAvailableAgents_MoreServers = 40,

        /// <summary>
        /// The 200Gb and 2000Gb storage sizes for Standard and Professional come after the agent
        /// codes, at 41 to 48.
        /// </summary>
        Standard_Monthly_StorageSpace_200Gb = 41,
        Standard_Monthly_StorageSpace_2000Gb = 42,
        Standard_Yearly_StorageSpace_200Gb = 43,
        Standard_Yearly_StorageSpace_2000Gb = 44,
        Professional_Monthly_StorageSpace_200Gb = 45,
        Professional_Monthly_StorageSpace_2000Gb = 46,
        Professional_Yearly_StorageSpace_200Gb = 47,
        Professional_Yearly_StorageSpace_2000Gb = 48,

        /// <summary>
        /// Custom size codes exist only for Standard and Professional, at 49 to 52.
        /// </summary>
        Standard_Monthly_StorageSpace_CustomSize = 49,
        Standard_Yearly_StorageSpace_CustomSize = 50,
        Professional_Monthly_StorageSpace_CustomSize = 51,
        Professional_Yearly_StorageSpace_CustomSize = 52
    }

    /// <summary>
    /// Inactive is 2 here, while in EntityStatus Inactive is 0.
    /// </summary>
    [Serializable]
    public enum Plan2OptionStatus
    {
        Unknown = 0,
        Active = 1,
        Inactive = 2
    }
}
