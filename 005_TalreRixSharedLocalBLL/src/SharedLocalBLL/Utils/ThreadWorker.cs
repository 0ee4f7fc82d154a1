using System.Threading;

namespace TalreRix.SharedLocalBLL.Utils
{
	public static class ThreadWorker
	{
		/// <summary>
		/// The thread is not started; being a background thread, it does not keep the process
		/// alive.
		/// </summary>
		public static Thread CreateBackgroundThread(ThreadStart start)
		{
			return new Thread(start) { IsBackground = true };
		}
	}
}
