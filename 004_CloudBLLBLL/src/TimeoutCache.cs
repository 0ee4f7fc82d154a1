/*
 * Throttles repeated attempts per key with a counter kept in a cache. Each call adds one to the
 * key's count, maps the new count to a back-off of 1, 1, 2, 5, 15, 60 or 180 minutes, and returns
 * the larger of that and the caller's minutes. The revision registration path also reads a
 * "<key>_date" timestamp and marks the call as applied only once the previous count's pause has
 * passed since that time. UpdateTimestamp writes that timestamp, so until it runs the stored time
 * is DateTime.MinValue and every call counts as applied. The System.Web cache overload keeps only
 * the simple counter.
 */
using System;



namespace CloudBLL.BLL
{
    public class TimeoutCache
    {
        /// <summary>
        /// Counter and timestamp entries expire one day after they are first added; the System.Web
        /// overload's counter expires one day after its last call.
        /// </summary>
        private const int EXPIRATION_PERIOD_DAYS = 1;

        /// <summary>
        /// The key is the agent id's string form, a hyphen and then the operation; only the minutes
        /// come back, because this path skips the timestamp check.
        /// </summary>
        public static int ProcessFailTimeout(ICachePresenter cache, Guid agentId, string operation,
                                             int minutesToWait)
        {
            string key = string.Format("{0}-{1}", agentId, operation);

            return ProcessTimeout(cache, minutesToWait, key, false).RecommendedMinutesToWait;
        }

        /// <summary>
        /// The caller supplies the whole key, and UpdateTimestamp must get the same key for the
        /// applied check to see a stored time.
        /// </summary>
        public static AttemptInfo ProcessTimeout_RegisterRevision(ICachePresenter cache,
                                                                  int minutesToWait, string operationKey)
        {
            return ProcessTimeout(cache, minutesToWait, operationKey, true);
        }

        /// <summary>
        /// Stores the current local time through the indexer, passing no expiry here.
        /// </summary>
        public static void UpdateTimestamp(ICachePresenter cache, string operationKey)
        {
            string dateKey = string.Format("{0}_date", operationKey);
            cache[dateKey] = (DateTime.Now);
        }

        private static AttemptInfo ProcessTimeout(ICachePresenter cache, int minutesToWait, string operationKey,
                                                  bool processDate)
        {
            int attemptCount = GetAttemptCount(cache, operationKey);
            // The counter goes up on every call, including calls later marked not applied, so
            // rejected attempts still lengthen the back-off.
            attemptCount++;
            cache[operationKey] = (attemptCount);

            int recommendedTimeout = GetTimeoutByAttemptCount(attemptCount);

            var ret = new AttemptInfo();
            ret.AttemptCount = attemptCount;
            // For example, when the caller passes 10 on the third attempt the result is max(10, 5)
            // = 10, and on the sixth attempt it is max(10, 180) = 180.
            ret.RecommendedMinutesToWait = Math.Max(minutesToWait, recommendedTimeout);
            ret.IsAppliedInvocation = true;

            if (processDate)
            {
                string dateKey = string.Format("{0}_date", operationKey);
                ret.LastTimestamp = GetLastTimestamp(cache, dateKey);
                // Uses the previous count's pause: on attempt 4 the pause is 5 minutes, so with a
                // timestamp of 12:00 the call is applied from 12:05. Attempt 1 looks up count 0,
                // which gives 1 minute.
                int allowedLastPause = GetTimeoutByAttemptCount(attemptCount - 1);

                DateTime allowedLastInvocationTillNow = ret.LastTimestamp.AddMinutes(allowedLastPause);

                // MinValue plus the pause lies far in the past, so a missing or non-DateTime
                // timestamp always gives true.
                ret.IsAppliedInvocation = (allowedLastInvocationTillNow <= DateTime.Now);
            }
            return ret;
        }

        /// <summary>
        /// A missing entry is seeded with MinValue for one day and MinValue is returned; a value of
        /// another type also returns MinValue but stays in the cache.
        /// </summary>
        private static DateTime GetLastTimestamp(ICachePresenter cache, string operationKey)
        {
            object obj = cache[operationKey];
            if (obj == null)
            {
                DateTime min = DateTime.MinValue;
                cache.Add(operationKey, min, DateTime.Now.AddDays(EXPIRATION_PERIOD_DAYS));
                return min;
            }
            if (!(obj is DateTime))
            {
                return DateTime.MinValue;
            }
            return (DateTime) obj;
        }

        /// <summary>
        /// A missing entry is added as 1 and 0 is returned, so after the caller increments and
        /// writes, the first call stores 1; a non-int value counts as 0 and the caller then
        /// overwrites it.
        /// </summary>
        private static int GetAttemptCount(ICachePresenter cache, string operationKey)
        {
            object obj = cache[operationKey];
            if (obj == null)
            {
                cache.Add(operationKey, 1, DateTime.Now.AddDays(EXPIRATION_PERIOD_DAYS));
                return 0;
            }
            if (!(obj is int))
            {
                return 0;
            }
            return (int) obj;
        }

        /// <summary>
        /// Counts 0 and 1 share the 1-minute step, and any count above 5, or any negative count,
        /// falls through to 180.
        /// </summary>
        private static int GetTimeoutByAttemptCount(int attemptCount)
        {
            switch (attemptCount)
            {
                case 0:
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 5;
                case 4:
                    return 15;
                case 5:
                    return 60;
                default:
                    return 180;
            }
        }

        #region Old Version

        /// <summary>
        /// Uses the same key format and back-off as the ICachePresenter overload, but on a separate
        /// System.Web cache and with no timestamp check.
        /// </summary>
        public static int ProcessFailTimeout(System.Web.Caching.Cache cache, Guid agentId, string operation,
                                             int minutesToWait)
        {
            string key = string.Format("{0}-{1}", agentId, operation);
            object cacheValue = cache[key];

            int n;

            // With a null value this sets n to 0, so the first call gives n = 1.
            if (!(cacheValue is int))
            {
                n = 0;
            }
            else
            {
                n = (int) cacheValue;
            }
            n++;

            // Insert replaces any existing entry, with no dependency and no sliding window.
            cache.Insert(key, n, null, DateTime.Now.AddDays(EXPIRATION_PERIOD_DAYS),
                         System.Web.Caching.Cache.NoSlidingExpiration);
            return Math.Max(minutesToWait, GetTimeoutByAttemptCount(n));
        }

        #endregion
    }

    /// <summary>
    /// Returned by ProcessTimeout. When no timestamp check runs, LastTimestamp stays
    /// default(DateTime), which is MinValue, and IsAppliedInvocation stays true.
    /// </summary>
    public struct AttemptInfo
    {
        public int AttemptCount;
        public int RecommendedMinutesToWait;
        public DateTime LastTimestamp;
        public bool IsAppliedInvocation;
    }
}
