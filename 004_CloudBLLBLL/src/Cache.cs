/*
 * Two implementations of ICachePresenter behind one interface. CachePresenter forwards indexer
 * reads and writes and expiring adds to an ASP.NET Cache. TestCachePresenter keeps entries in a
 * plain dictionary and ignores every expiration argument. Both indexers return null for a key that
 * is not present, so callers treat null as a cache miss either way.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;

namespace CloudBLL.BLL
{
    public class CachePresenter : ICachePresenter
    {
        private readonly Cache _Cache;
        public CachePresenter(Cache cache)
        {
            _Cache = cache;
        }

        public object this[string key]
        {
            get
            {
                return _Cache[key];
            }
            set
            {
                _Cache[key] = value;
            }
        }

        public void Add(string key, object value, TimeSpan expirationTimeSpan)
        {
            // Sliding expiration only: each access pushes the timeout back, with no absolute
            // cutoff, dependency or removal callback. If the key is already cached, Cache.Add
            // keeps the existing entry instead of replacing it.
            _Cache.Add(key, value, null, Cache.NoAbsoluteExpiration, expirationTimeSpan, CacheItemPriority.Normal, null);
        }

        public void Add(string key, object value, DateTime absoluteExpirationDateTime)
        {
            // Absolute expiration only: the entry is dropped at the given time however often it is
            // read.
            _Cache.Add(key, value, null, absoluteExpirationDateTime, Cache.NoSlidingExpiration, CacheItemPriority.Normal, null);
        }
    }

    public class TestCachePresenter : ICachePresenter
    {
        private Dictionary<string, object> Values = new Dictionary<string, object>();

        public object this[string key]
        {
            get
            {
                // The key is checked first, so a missing key returns null instead of throwing
                // KeyNotFoundException, as the Cache-backed indexer does.
                if (!Values.ContainsKey(key))
                {
                    return null;
                }

                return Values[key];
            }
            set
            {
                Values[key] = value;
            }
        }

        public void Add(string key, object value, TimeSpan expirationTimeSpan)
        {
            // Dictionary.Add throws on a duplicate key, so a repeated Add behaves differently from
            // the Cache-backed version, which keeps the old value.
            Values.Add(key, value);
        }

        public void Add(string key, object value, DateTime absoluteExpirationDateTime)
        {
            Values.Add(key, value);
        }
    }
}
