/*
 * Order states and order kinds. The OrderStatus prefixes give the billing period, except for
 * Unknown and Requested (8), and both enums default to Unknown.
 */
namespace CloudBLL.BLL
{
    public enum OrderStatus
    {
        Unknown = 0,
        Yearly_Created = 1,
        Yearly_Paid = 2,
        Yearly_Paid_Partly = 3,
        Yearly_Cancelled = 4,
        Monthly_Created = 5,
        Monthly_Approved = 6,
        Monthly_Cancelled = 7,
        Requested = 8
    }

    public enum OrderType
    {
        Unknown = 0,
        Buy = 1,
        Renew = 2,
        Upgrade = 3,
        PaymentTypeChange = 4
    }
}
