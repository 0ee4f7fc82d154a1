/*
 * Serializable quote record, plus a list type that adds nothing to List.
 */
using System;
using System.Collections.Generic;

namespace CloudBLL.BLL
{
	[Serializable]
	public sealed class QuoteInfoLite
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Text { get; set; }
	}

	public sealed class QuoteInfoLiteList : List<QuoteInfoLite>
	{
	}
}
