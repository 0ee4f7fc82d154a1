/*
 * Adapts a service result of TransRevisionInfo[] for the client side by copying Error and
 * FailReason and converting each revision to LocalRevisionInfo.
 */
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine
{
	//It is copy of ServiceQueryResult, but it's a clien entity
	//for ListBasedRevisionsDisplayer
	public class RevisionListQueryResult2 : ServiceQueryResult
	{
		public LocalRevisionInfo[] Revisions;

		public RevisionListQueryResult2(ServiceQueryResult<TransRevisionInfo[]> result)
		{
			Error = result.Error;
			FailReason = result.FailReason;
			Revisions = Convert(result.Value);
		}

		/// <summary>
		/// A null input gives an empty array, so Revisions is never null; otherwise the output has
		/// one entry per input, in the same order.
		/// </summary>
		private LocalRevisionInfo[] Convert(TransRevisionInfo[] inputList)
		{
			if (inputList == null)
				return new LocalRevisionInfo[0];
			LocalRevisionInfo[] revisions = new LocalRevisionInfo[inputList.Length];
			for (int i = 0; i < inputList.Length; i++)
			{
				revisions[i] = new LocalRevisionInfo(inputList[i]);
			}
			return revisions;
		}
	}
}
