/*
 * Checks three CloudBLL pieces: Cryptography's round trips for strings and bytes, TimeoutCache's
 * per-agent and per-operation waits after failures, and OperationResult.ToDerived, which copies
 * base fields into a derived result. Each cache test builds its own TestCachePresenter.
 */
using System;
using System.Text;
using CloudBLL.BLL;
using Xunit;

namespace TalreRix.Tests.CloudBLL
{
	public class CryptographyTests
	{
		[Fact]
		public void EncryptThenDecryptWithTheSamePasswordGivesTheText()
		{
			string secret = Cryptography.Encrypt("sa password: p@ss", "master");

			Assert.NotEqual("sa password: p@ss", secret);
			Assert.Equal("sa password: p@ss", Cryptography.Decrypt(secret, "master"));
			byte[] bytes = Cryptography.Encrypt(Encoding.UTF8.GetBytes("bytes too"), "master");
			Assert.Equal("bytes too", Encoding.UTF8.GetString(Cryptography.Decrypt(bytes, "master")));
		}

		[Fact]
		public void DecryptWithAnotherPasswordDoesNotGiveTheText()
		{
			string secret = Cryptography.Encrypt("account token", "right");
			string decrypted = null;
			// A wrong password may throw or may return other text; either outcome passes, and only
			// getting the original text back fails the test.
			try { decrypted = Cryptography.Decrypt(secret, "wrong"); }
			catch (System.Security.Cryptography.CryptographicException) { }
			Assert.NotEqual("account token", decrypted);
		}
	}

	public class CacheTests
	{
		[Fact]
		public void FailTimeoutGrowsWithEachAttemptPerAgentAndOperation()
		{
			var cache = new TestCachePresenter();
			Guid agent = Guid.NewGuid();
			int[] waits = new int[7];
			for (int i = 0; i < waits.Length; i++)
				waits[i] = TimeoutCache.ProcessFailTimeout(cache, agent, "Upload", 0);

			Assert.Equal(new[] { 1, 2, 5, 15, 60, 180, 180 }, waits);
			// A different agent starts its own count; its first call with 10 as the last argument
			// returns 10, where the first call above, with 0, returned 1.
			Assert.Equal(10, TimeoutCache.ProcessFailTimeout(cache, Guid.NewGuid(), "Upload", 10));
		}

		[Fact]
		public void RegisterRevisionIsRefusedUntilThePreviousPauseHasPassed()
		{
			var cache = new TestCachePresenter();
			AttemptInfo first = TimeoutCache.ProcessTimeout_RegisterRevision(cache, 0, "rev");
			TimeoutCache.UpdateTimestamp(cache, "rev");
			// After UpdateTimestamp the second call for "rev" is not applied, and it reports 2 as
			// its attempt count.
			AttemptInfo second = TimeoutCache.ProcessTimeout_RegisterRevision(cache, 0, "rev");

			Assert.True(first.IsAppliedInvocation);
			Assert.False(second.IsAppliedInvocation);
			Assert.Equal(2, second.AttemptCount);
		}
	}

	public class OperationResultTests
	{
		[Fact]
		public void ToDerivedCopiesTheBaseFields()
		{
			OperationResult failed = OperationResult.GetFailed(UmsFailReason.Unknown, 7);
			// The derived result takes Type and MinutesToWait from the failed base result, while
			// its own ID field keeps its default, Guid.Empty.
			GuidMethodResult derived = OperationResult.ToDerived<GuidMethodResult>(failed);

			Assert.Equal(ResultType.Fail, derived.Type);
			Assert.Equal(7, derived.MinutesToWait);
			Assert.Equal(Guid.Empty, derived.ID);
		}
	}
}
