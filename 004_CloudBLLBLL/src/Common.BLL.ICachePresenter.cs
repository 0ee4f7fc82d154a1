/*
 * Key–object cache; TimeoutCache treats a null read as a missing key and adds entries through the
 * absolute-expiry overload.
 */
using System;

namespace CloudBLL.BLL
{
	public interface ICachePresenter
	{
		object this[string key] { get; set; }

		void Add(string key, object value, TimeSpan expirationTimeSpan);
		void Add(string key, object value, DateTime absoluteExpirationDateTime);
	}
}
