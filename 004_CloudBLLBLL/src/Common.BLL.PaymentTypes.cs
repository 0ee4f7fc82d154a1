/*
 * Enumerations for the payment service, transaction kind, plan change kind, currency and billing
 * period.
 */
namespace CloudBLL.BLL
{
    public enum PaymentServiceType
    {
        Unknown = 0,
        Plimus = 1
    }

    /// <summary>
    /// PaymentTypes is the transaction kind, held in PaymentsInfo.PaymentType, while PaymentType
    /// below is the billing period, held in PaymentsInfo.PaymentPeriodType.
    /// </summary>
    public enum PaymentTypes
    {
        Unknown = 0,
        Recurring = 1,
        Refund = 2,
        ChargeBack = 3,
        UnsuccessfullPayment = 4,
        Charge = 5,
        AuthOnly = 6,
        Cancellation = 7,
        CancellationRefund = 8,
        CancellationChargback = 9,
        ContractChange = 10,
        Decline = 11
    }

    public enum ProcessPlanChangeType
    {
        Unknown = 0,
        Purchase = 1,
        Upgrade = 2,
        Renew = 3
    }

    /// <summary>
    /// There is no Unknown member, so a default CurrencyTypes is GBP.
    /// </summary>
    public enum CurrencyTypes
    {
        GBP = 0,
        EUR = 1,
        USD = 2
    }

    public enum PaymentType
    {
        Unknown = 0,
        Monthly = 1,
        Annually = 2
    }
}
