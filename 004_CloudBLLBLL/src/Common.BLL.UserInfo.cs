/*
 * Account data shapes for the user, admin and report sides. UserInfoSimple carries the profile,
 * UserInfoSimpleEx adds only an Id, and UserInfo<T> adds plan, usage, activity and billing data
 * with a quota list of a type the caller chooses. The flag enums give each state or action its own
 * bit so values can be combined. The report, note, server and payment classes are plain records,
 * and BillableSize is the only computed member.
 */
using System;
using System.Collections.Generic;
namespace CloudBLL.BLL
{
	/// <summary>
	/// Profile fields shared by UserInfoSimpleEx and UserInfo&lt;T&gt;; CountryId and CountryName
	/// are set independently, and nothing here keeps them in step.
	/// </summary>
	public class UserInfoSimple : UserInfoBase
	{
		public string CompanyName { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
		public string Password { get; set; }
		public string TimeZoneId { get; set; }

		public int CountryId { get; set; }
		public string CountryName { get; set; }
	}

	/// <summary>
	/// Adds only Id. UserInfo&lt;T&gt; declares its own Id and derives from UserInfoSimple
	/// directly, so neither class can be cast to the other.
	/// </summary>
	public class UserInfoSimpleEx : UserInfoSimple
	{
		public int Id { get; set; }
	}

	/// <summary>
	/// T is used only as the element type of Quotas. The new() constraint requires a public
	/// parameterless constructor, which all three classes in QuotaValuesInfo.cs have.
	/// </summary>
	public class UserInfo<T> : UserInfoSimple where T : new()
	{
		public int Id { get; set; }

		public int PlanId { get; set; }
		public string PlanInternalName { get; set; }

		public string Comment { get; set; }
		public DateTime RegistrationDate { get; set; }

		public AccountStatus Status { get; set; }
		/// <summary>
		/// None of the lists is initialised, so each one is null until assigned.
		/// </summary>
		public List<T> Quotas { get; set; }
		public List<NotesInfo> Notes { get; set; }
		public List<PaymentsInfo> Payments { get; set; }
		public List<ServersInfo> Servers { get; set; }

		public List<AccountMessageStringInfo> ActualMessages { get; set; }
		public List<BannerMessageInfo> BannerMessages { get; set; }
		public long ActualDiskUsage { get; set; }
		public long VisibleDiskUsage { get; set; }

		public long ActualFileSize { get; set; }
		/// <summary>
		/// Computed on each read as VisibleDiskUsage + ActualFileSize, with ActualDiskUsage left
		/// out; for example, 700 visible plus 300 file gives 1000.
		/// </summary>
		public long BillableSize
		{
			get { return VisibleDiskUsage + ActualFileSize; }
		}

		public int NumberOfSqlServers { get; set; }
		public int NumberOfDatabases { get; set; }
		public int NumberOfServers { get; set; }
		public int NumberOfActiveAgents { get; set; }

		public string FriendLinkKey { get; set; }
		public int RegisteredByFriendLinkFrom { get; set; }
		public string RegisteredByFriendLinkKey { get; set; }

		public DateTime ExpirationDate { get; set; }

		public string CountryCode { get; set; }
		public string LanguageCode { get; set; }
		public bool IsTest { get; set; }
		public bool IsSLAAccepted { get; set; }

		public int ActivityInLast30Days { get; set; }
		public int AgentCount { get; set; }
		public DateTime DateCreated { get; set; }
		public int RevisionCount { get; set; }
		/// <summary>
		/// Nullable, so an unknown state stays distinct from false.
		/// </summary>
		public bool? Alive { get; set; }
		public bool? Uploading { get; set; }

		public DateTime? LastActivityDate { get; set; }
		public DateTime? LastUploadDate { get; set; }

		public bool IsPaid { get; set; }
		public bool IsBasic { get; set; }
		public bool IsTrial { get; set; }
		public PaymentType PaymentType { get; set; }
		public DateTime AccountInfoTimeStamp { get; set; }

		public bool DisableStorageSpaceOptions { get; set; }
		public bool DisableServersOptions { get; set; }
		public bool AllowLoginFromConsole { get; set; }
		public bool AllowDownloadFromAnotherAgents { get; set; }
		/// <summary>
		/// A flags value, so it can hold several AccountManagerState bits at once, and it is kept
		/// separately from the IsPaid, IsBasic and IsTrial booleans.
		/// </summary>
		public AccountManagerState AccountState { get; set; }

		public bool IsCustomPrice { get; set; }
		public decimal? Price { get; set; }

		/// <summary>
		/// CanceledReason defaults to None (0), and CanceledDate stays null until set.
		/// </summary>
		public AccountCanceledReason CanceledReason { get; set; }
		public DateTime? CanceledDate { get; set; }
	}

	/// <summary>
	/// Each member is one bit, shifted left from Unknown = 1: Pending 2, Basic 4, Paid 8, Warning
	/// 16, NotPaidNotBasic 32, PaidPostponed 64, PaymentWarning 128, BasicTrial 256 and PaidTrial
	/// 512. No member is 0, so an unset value has no name; Paid | Warning is 24.
	/// </summary>
	[Flags]
	public enum AccountManagerState
	{
		Unknown = 1,
		Pending = Unknown << 1,
		Basic = Pending << 1,
		Paid = Basic << 1,
		Warning = Paid << 1,
		NotPaidNotBasic = Warning << 1,
		PaidPostponed = NotPaidNotBasic << 1,
		PaymentWarning = PaidPostponed << 1,
		BasicTrial = PaymentWarning << 1,
		PaidTrial = BasicTrial << 1
	}

	/// <summary>
	/// Other is 10, so the values 5 to 9 have no name.
	/// </summary>
	public enum AccountCanceledReason
	{
		None = 0,
		ByCustomerRequest = 1,
		AnnualSubscriptionIsExpired = 2,
		NoMonthlyPayments = 3,
		TrialIsExpired = 4,
		Other = 10
	}

	/// <summary>
	/// None is 0 and the other members are single bits from 1 to 128 in declared order; for
	/// example, StartTrial | StartSubscription is 12.
	/// </summary>
	[Flags]
	public enum AccountManagerActions
	{
		None = 0,
		UpgradePlan = 1,
		DowngradePlan = UpgradePlan << 1,
		StartTrial = DowngradePlan << 1,
		StartSubscription = StartTrial << 1,
		CreateAccount = StartSubscription << 1,
		CancelSubscription = CreateAccount << 1,
		CancelExpiredTrial = CancelSubscription << 1,
		UpdateUserOptions = CancelExpiredTrial << 1
	}

	public class AccountSummaryInfo
	{
		public int AccountId { get; set; }
		public DateTime? LastDownloadDate { get; set; }
		public DateTime? LastUninstallDate { get; set; }
		public DateTime? LastExecuteDate { get; set; }
		/// <summary>
		/// MonthlyDataInfo is a struct, so setting a field through the List indexer does not
		/// compile; copy the element, change the copy and write it back.
		/// </summary>
		public List<MonthlyDataInfo> MonthlyItems { get; set; }
		public List<UserAgentInfo> UserAgents { get; set; }
	}

	/// <summary>
	/// Every count except TotalAccCount has an Old counterpart.
	/// </summary>
	public class AccountSummaryReportItemInfo
	{
		public string CountryName { get; set; }
		public int AccountsCount { get; set; }
		public int Downloaded { get; set; }
		public int Uploaded { get; set; }
		public int AgentActivated { get; set; }
		public int Registered { get; set; }
		public int Installed { get; set; }
		public int AgentUpdated { get; set; }
		public int AgentUninstalled { get; set; }
		public int Trials { get; set; }
		public int Purchased { get; set; }
		public int TotalAccCount { get; set; }

		public int OldAccountsCount { get; set; }
		public int OldDownloaded { get; set; }
		public int OldUploaded { get; set; }
		public int OldAgentActivated { get; set; }
		public int OldRegistered { get; set; }
		public int OldInstalled { get; set; }
		public int OldAgentUpdated { get; set; }
		public int OldAgentUninstalled { get; set; }
		public int OldTrials { get; set; }
		public int OldPurchased { get; set; }
	}

	/// <summary>
	/// Like AccountDetailsReportInfo below, this type adds no members to List and only names a list
	/// of report items.
	/// </summary>
	public class AccountSummaryReportInfo : List<AccountSummaryReportItemInfo>
	{
	}

	/// <summary>
	/// AccountID and Action are nullable, so a row may have neither an account nor an action.
	/// </summary>
	[Serializable]
	public class AccountDetailsReportItemInfo
	{
		public int ID { get; set; }
		public int? AccountID { get; set; }

		public DateTime Date { get; set; }
		public string IP { get; set; }
		public string AgentID { get; set; }
		public UserAction? Action { get; set; }
		public bool IsNew { get; set; }

		public string CompanyName { get; set; }
		public string FullName { get; set; }
		public string PlanName { get; set; }
		public string Version { get; set; }
	}

	public class AccountDetailsReportInfo : List<AccountDetailsReportItemInfo>
	{
	}

	public class NotesInfo
	{
		public int ID { get; set; }
		public DateTime DateCreated { get; set; }
		public string NoteText { get; set; }
		public int AccountId { get; set; }
		public int CreatedBy { get; set; }
		public string CreatedByName { get; set; }
		public bool IsCustomNote { get; set; }
		/// <summary>
		/// An enum with System 1, Admin 2 and Customer 3, stored apart from the int CreatedBy and
		/// from CreatedByName.
		/// </summary>
		public CreatedByType CreatedByType { get; set; }
	}

	public class ServersInfo
	{
		public int Id { get; set; }
		/// <summary>
		/// EntityStatus defaults to Inactive (0), so a new ServersInfo reads as inactive until
		/// Status is set.
		/// </summary>
		public EntityStatus Status { get; set; }
		public string ServerName { get; set; }
		public Guid AgentId { get; set; }
		public int AccountId { get; set; }
		public string OSVersion { get; set; }
		public string NetVersion { get; set; }
		public string Token { get; set; }
		/// <summary>
		/// System.Version compares component by component, so 1.10 is greater than 1.9, unlike in a
		/// string comparison.
		/// </summary>
		public Version AgentVersion { get; set; }

		public DateTime LastActivationDate { get; set; }
		/// <summary>
		/// Only the deactivation date is nullable; the activation and last contact dates default to
		/// DateTime.MinValue.
		/// </summary>
		public DateTime? LastDeactivationDate { get; set; }
		public DateTime LastContactDate { get; set; }
	}

	[Serializable]
	public class PaymentsInfo
	{
		public int Id { get; set; }
		public DateTime DateCreated { get; set; }
		public DateTime TransactionDate { get; set; }
		public int? AccountId { get; set; }
		public int? IPNId { get; set; }

		public string ReferenceNumber { get; set; }
		public int? PlanId { get; set; }
		/// <summary>
		/// PaymentPeriodType holds the billing period enum PaymentType, while the PaymentType
		/// property holds the transaction kind enum PaymentTypes, so the property names do not
		/// match their type names.
		/// </summary>
		public PaymentType PaymentPeriodType { get; set; }
		public PaymentTypes PaymentType { get; set; }
		public decimal AmountUSD { get; set; }
		public int? ParentTransactionId { get; set; }

		public int SaleChannelId { get; set; }
		public string Channel { get; set; }

		public string PlanName { get; set; }
		public decimal SaleChannelCommission { get; set; }
	}
}
