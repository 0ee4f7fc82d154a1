/*
 * Result envelopes for service operations. The base type carries a ResultType, a fail reason and a
 * minutes-to-wait value, and each subclass adds its own payload. Every type follows one pattern:
 * static GetSuccessful and GetFailed factories, where success always sets Type Success,
 * MinutesToWait 0 and FailReason Unknown, and failure leaves the payload at its defaults unless it
 * is passed in. Subclasses hide the base factories with new, so the class named in the call
 * decides which type comes back. Reflection-based ToDerived helpers copy a result's properties
 * into a derived type, and ProcessException sends exceptions to one shared static ErrorManager.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;

namespace CloudBLL.BLL
{
    /// <summary>
    /// Base result. Type tells success from failure; FailReason and MinutesToWait are filled from
    /// the arguments of a failure factory.
    /// </summary>
    [Serializable]
    public class OperationResult
    {
        public ResultType Type { get; set; }
        public UmsFailReason FailReason { get; set; }
        public int MinutesToWait { get; set; }
        
        public OperationResult()
        {
        }

        /// <summary>
        /// Success uses UmsFailReason.Unknown as its fail reason, so Type, not FailReason, is the
        /// field that tells the two outcomes apart.
        /// </summary>
        public static OperationResult GetSuccessful()
        {
            return new OperationResult()
            {
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        /// <summary>
        /// Failure factory for any subclass with a parameterless constructor. For example,
        /// GetSpecialFailedResult&lt;LoginResult&gt;(reason, 5) returns a LoginResult with Type
        /// Fail and MinutesToWait 5, and with Token and ClientId left at their defaults.
        /// </summary>
        public static TResult GetSpecialFailedResult<TResult>(UmsFailReason failReason, int minutesToWait)
            where TResult : OperationResult, new()
        {
            TResult result = new TResult();

            result.Type = ResultType.Fail;
            result.FailReason = failReason;
            result.MinutesToWait = minutesToWait;

            return result;
        }

        public static OperationResult GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new OperationResult()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }

        /// <summary>
        /// Lets the compiler infer TData from the argument. GetSuccessful(42) returns an
        /// OperationResult&lt;int&gt; with Data 42.
        /// </summary>
        public static OperationResult<TData> GetSuccessful<TData>(TData data)
        {
            return OperationResult<TData>.GetSuccessful(data);
        }

        /// <summary>
        /// One static manager is shared by every caller of ProcessException. A caller can assign an
        /// ErrorManager subclass, and its LogError override then receives each processed exception.
        /// </summary>
        public static ErrorManager errorManager { get; set; }
        /// <summary>
        /// Creates the shared manager on first use and records the exception there; the exception
        /// is not rethrown, so the caller decides what result to return.
        /// </summary>
        public static void ProcessException(Exception ex)
        {
            if (errorManager == null)
                errorManager = new ErrorManager();

            errorManager.AddError(ex);
        }

        /// <summary>
        /// Builds a new TDerived and copies every public property that GetProperties returns for
        /// TBase, matched by name. Since TDerived derives from TBase, each name is found on it.
        /// Each copied property must have a setter. Values are assigned, not cloned, so
        /// reference-typed properties end up shared between the source and the copy.
        /// </summary>
        public static TDerived ToDerived<TBase, TDerived>(TBase tBase)
            where TDerived: TBase, new()
        {
            TDerived toRet = new TDerived();

            foreach (var bProperty in typeof(TBase).GetProperties())
            {
                // Skips ErrorManager-typed properties. For OperationResult itself, GetProperties
                // also returns the public static errorManager, and this check keeps it out of the
                // copy.
                if (bProperty.PropertyType != typeof(ErrorManager))
                {
                    PropertyInfo dProp = typeof(TDerived).GetProperty(bProperty.Name);
                    dProp.SetValue(toRet, bProperty.GetValue(tBase, null), null);
                }
            }
            
            return toRet;
        }

        /// <summary>
        /// Uses the runtime type of baseObj, so properties added by its subclass are copied too.
        /// Every one of them must exist on TDerived under the same name. Otherwise GetProperty
        /// returns null and the SetValue call throws.
        /// </summary>
        public static TDerived ToDerived<TDerived>(OperationResult baseObj)
            where TDerived : OperationResult, new()
        {
            TDerived toRet = new TDerived();

            foreach (var bProperty in baseObj.GetType().GetProperties())
            {
                if (bProperty.PropertyType != typeof(ErrorManager))
                {
                    PropertyInfo dProp = typeof(TDerived).GetProperty(bProperty.Name);
                    dProp.SetValue(toRet, bProperty.GetValue(baseObj, null), null);
                }
            }            

            return toRet;
        }


    }

    /// <summary>
    /// Generic result carrying any payload in Data. Its factories hide the base ones and return the
    /// generic type; on failure, Data stays default(TData).
    /// </summary>
    [Serializable]
    public class OperationResult<TData> : OperationResult
    {
        public OperationResult()
        {
        }

        public TData Data { get; set; }

        public static new OperationResult<TData> GetSuccessful(TData data)
        {
            return new OperationResult<TData>()
            {
                Data = data,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public static new OperationResult<TData> GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new OperationResult<TData>()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    /// <summary>
    /// Activation outcome carrying the account id, status, email-verification end date, token and
    /// active-agent count.
    /// </summary>
    public class UserActivationResult : OperationResult
    {
        public Guid ID { get; set; }
        public AccountStatus AccountStatus { get; set; }
        public DateTime EmailVerificationEndDate { get; set; }
        public string Token { get; set; }
        public int NumberOfActiveAgents { get; set; }

        public static UserActivationResult GetSuccessful(Guid id, AccountStatus accountStatus,
            DateTime emailVerificationEndDate, string token, int numberOfActiveAgents)
        {
            return new UserActivationResult()
            {
                ID = id,
                AccountStatus = accountStatus,
                EmailVerificationEndDate = emailVerificationEndDate,
                Token = token,
                NumberOfActiveAgents = numberOfActiveAgents,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public static new UserActivationResult GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new UserActivationResult()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }

        /// <summary>
        /// This extra failure overload also keeps NumberOfActiveAgents, so a failed activation can
        /// still report the count; the two-argument GetFailed leaves it at 0.
        /// </summary>
        public static UserActivationResult GetFailed(UmsFailReason failReason, int minutesToWait, int numberOfActiveAgents)
        {
            return new UserActivationResult()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait,
                NumberOfActiveAgents = numberOfActiveAgents
            };
        }
    }

    public class GuidMethodResult : OperationResult
    {
        public Guid ID { get; set; }

        public static GuidMethodResult GetSuccessful(Guid id)
        {
            return new GuidMethodResult()
            {
                ID = id,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        /// <summary>
        /// Sets ID to Guid.Empty explicitly; this is the same value an unset Guid property already
        /// holds.
        /// </summary>
        public new static GuidMethodResult GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new GuidMethodResult()
            {
                ID = Guid.Empty,
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    /// <summary>
    /// Login outcome. On failure, Token is Guid.Empty, ClientId is 0 and the time stamp is
    /// DateTime.MinValue, because they are never assigned.
    /// </summary>
    public class LoginResult : OperationResult
    {
        public Guid Token { get; set; }
        public int ClientId { get; set; }
        public DateTime AccountInfoTimeStamp { get; set; }

        public static LoginResult GetSuccessful(Guid token, int clientId, DateTime stamp)
        {
            return new LoginResult()
            {
                Token = token,
                ClientId = clientId,
                AccountInfoTimeStamp = stamp,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public static new LoginResult GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new LoginResult()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    [Serializable]
    public class CreateAccountResult : OperationResult
    {
        /// <summary>
        /// XmlSerializer leaves ProductKey out, so XML output of this result carries only the
        /// inherited status fields.
        /// </summary>
        [XmlIgnore]
        public string ProductKey { get; set; }

        public static CreateAccountResult GetSuccessful(string productKey)
        {
            return new CreateAccountResult()
            {
                ProductKey = productKey,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public static new CreateAccountResult GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new CreateAccountResult()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    public class HandshakeResponse : OperationResult
    {
        public NewVersionInfo VersionInfo { get; set; }
        public string DbgInfoParams { get; set; }
        public string UserManagementServiceUrl { get; set; }

        public static HandshakeResponse GetSuccessful(string userManagementServiceUrl, string dbgInfoParams)
        {
            return new HandshakeResponse()
            {
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown,
                UserManagementServiceUrl = userManagementServiceUrl,
                DbgInfoParams = dbgInfoParams
            };
        }

        /// <summary>
        /// This GetFailed takes a NewVersionInfo and so does not hide the base two-argument
        /// version. HandshakeResponse.GetFailed(reason, minutes) therefore resolves to the base and
        /// returns a plain OperationResult. The same applies to RegisterRevisionResponse,
        /// EnqueueEmailResult and UserInfoForAgent2Result.
        /// </summary>
        public static HandshakeResponse GetFailed(UmsFailReason failReason, NewVersionInfo versionInfo, int minutesToWait)
        {
            return new HandshakeResponse()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                VersionInfo = versionInfo,
                MinutesToWait = minutesToWait
            };
        }
    }

    // intentionally without no OperationResult
    public class RegisterRevisionAResponse
    {
        /// <summary>
        /// Has no Type or FailReason, so it can report only the container URL, blob id and debug
        /// flags.
        /// </summary>
        public long DebugFlags { get; set; }

        public string ContainerUrl { get; set; }

        public string BlobId { get; set; }
    }

    public class RegisterRevisionResponse : OperationResult
    {
        public bool IsFirstRevision { get; set; }
        public bool Resume { get; set; }
        public string RepositoreServiceURL { get; set; }
        public string RepositoreServiceUploadURL { get; set; }
        public string RepositoreServiceDownloadHashlistUrl { get; set; }

        public long DebugFlags { get; set; }

        /// <summary>
        /// urlSet must not be null, because all three of its URLs are read into the response;
        /// DebugFlags is set only on success.
        /// </summary>
        public static RegisterRevisionResponse GetSuccessful(bool resume, bool isFirstRevision, StorageServiceUploadUrlSet urlSet, long debugFlags)
        {
            return new RegisterRevisionResponse()
            {
                IsFirstRevision = isFirstRevision,
                Resume = resume,
                RepositoreServiceURL = urlSet.UploadWebServiceUrl,
                RepositoreServiceUploadURL = urlSet.UploadHttpHandlerUrl,
                RepositoreServiceDownloadHashlistUrl = urlSet.DownloadHashlistHttpHandlerUrl,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown,
                DebugFlags = debugFlags
            };
        }

        /// <summary>
        /// Failure still returns the three storage URLs, so urlSet is required here too.
        /// </summary>
        public static RegisterRevisionResponse GetFailed(UmsFailReason failReason, int minutesToWait, StorageServiceUploadUrlSet urlSet)
        {
            return new RegisterRevisionResponse()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait,
                RepositoreServiceURL = urlSet.UploadWebServiceUrl,
                RepositoreServiceUploadURL = urlSet.UploadHttpHandlerUrl,
                RepositoreServiceDownloadHashlistUrl = urlSet.DownloadHashlistHttpHandlerUrl
            };
        }
    }

    /// <summary>
    /// Groups the three storage URLs that RegisterRevisionResponse copies into its Repositore
    /// fields.
    /// </summary>
    public class StorageServiceUploadUrlSet
    {
        public string UploadWebServiceUrl { get; set; }
        public string UploadHttpHandlerUrl { get; set; }
        public string DownloadHashlistHttpHandlerUrl { get; set; }
    }

    public class BackupsUploadSummaryInfoResponse : OperationResult
    {
        public BackupsUploadSummaryInfo Info { get; set; }

        public static BackupsUploadSummaryInfoResponse GetSuccessful(BackupsUploadSummaryInfo info)
        {
            // The only factory here that checks its payload: a null info throws
            // ArgumentNullException before any result is built.
            if (info == null)
                throw new ArgumentNullException();

            return new BackupsUploadSummaryInfoResponse()
            {
                Info = info,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public static new BackupsUploadSummaryInfoResponse GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new BackupsUploadSummaryInfoResponse()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    public class LongMethodResult : OperationResult
    {
        public long ResultValue { get; set; }

        public static LongMethodResult GetSuccessful(long value)
        {
            return new LongMethodResult()
            {
                ResultValue = value,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        /// <summary>
        /// Failure sets ResultValue to -1 instead of leaving it at 0; Type remains the field that
        /// tells the outcomes apart.
        /// </summary>
        public new static LongMethodResult GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new LongMethodResult()
            {
                ResultValue = -1,
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    /// <summary>
    /// Result generic over the user-info shape; T must derive from UserInfoBase.
    /// </summary>
    public class UserInfoResponse<T>: OperationResult
        where T:UserInfoBase
    {
        public T User { get; set; }

        public static UserInfoResponse<T> GetSuccessful(T user)
        {
            return new UserInfoResponse<T>()
            {
                User = user,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public new static UserInfoResponse<T> GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new UserInfoResponse<T>()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    public class AccountSummaryInfoResponse : OperationResult
    {
        /// <summary>
        /// Holds an AccountSummaryInfo even though the property is named User.
        /// </summary>
        public AccountSummaryInfo User { get; set; }

        public static AccountSummaryInfoResponse GetSuccessful(AccountSummaryInfo user)
        {
            return new AccountSummaryInfoResponse()
            {
                User = user,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public new static AccountSummaryInfoResponse GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new AccountSummaryInfoResponse()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    public class AccountSummaryReportInfoResponse : OperationResult
    {
        public AccountSummaryReportInfo Data { get; set; }

        public static AccountSummaryReportInfoResponse GetSuccessful(AccountSummaryReportInfo data)
        {
            return new AccountSummaryReportInfoResponse()
            {
                Data = data,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public new static AccountSummaryReportInfoResponse GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new AccountSummaryReportInfoResponse()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    public class AccountDetailsReportInfoResponse : OperationResult
    {
        public AccountDetailsReportInfo Data { get; set; }

        public static AccountDetailsReportInfoResponse GetSuccessful(AccountDetailsReportInfo data)
        {
            return new AccountDetailsReportInfoResponse()
            {
                Data = data,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public new static AccountDetailsReportInfoResponse GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new AccountDetailsReportInfoResponse()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    [Serializable]
    public class CheckUpdateResponse : OperationResult
    {
        /// <summary>
        /// Neither factory sets NeedRetrieveDetails, so it stays false unless the caller assigns
        /// it.
        /// </summary>
        public bool NeedRetrieveDetails { get; set; }
        public NewVersionInfo VersionInfo { get; set; }

        public static CheckUpdateResponse GetSuccessful(NewVersionInfo versionInfo)
        {
            return new CheckUpdateResponse()
            {
                VersionInfo = versionInfo,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public new static CheckUpdateResponse GetFailed(UmsFailReason failReason, int minutesToWait)
        {
            return new CheckUpdateResponse()
            {
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    public class EnqueueEmailResult : OperationResult
    {
        public string Message { get; set; }

        public static EnqueueEmailResult GetSuccessful(string message)
        {
            return new EnqueueEmailResult()
            {
                Message = message,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        /// <summary>
        /// Failure keeps the message as well, so Message can describe either outcome.
        /// </summary>
        public static EnqueueEmailResult GetFailed(UmsFailReason failReason, int minutesToWait, string message)
        {
            return new EnqueueEmailResult()
            {
                Message = message,
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }

    /// <summary>
    /// Sealed. Its failure factory also takes data, so Data may be non-null even when Type is Fail.
    /// </summary>
    public sealed class UserInfoForAgent2Result : OperationResult
    {
        public UserInfoForAgent2 Data { get; set; }

        public static UserInfoForAgent2Result GetSuccessful(UserInfoForAgent2 data)
        {
            return new UserInfoForAgent2Result()
            {
                Data = data,
                Type = ResultType.Success,
                MinutesToWait = 0,
                FailReason = UmsFailReason.Unknown
            };
        }

        public static UserInfoForAgent2Result GetFailed(UmsFailReason failReason, int minutesToWait, UserInfoForAgent2 data)
        {
            return new UserInfoForAgent2Result()
            {
                Data = data,
                Type = ResultType.Fail,
                FailReason = failReason,
                MinutesToWait = minutesToWait
            };
        }
    }
}
