/*
 * Checks the retention logic through its public calls and reads the results back as rows of signup
 * day, offset and count. Each timestamp is now minus whole days, so k days back always falls on
 * day today - k.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Sellerix.Common;
using Sellerix.DAL.IRepositories;
using Sellerix.UserRetention.DAL.Models;
using Sellerix.UserRetention.DAL.Repository;
using Sellerix.UserRetention.Logic;
using Xunit;

namespace Tests
{
	public class UserRetentionTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test starts with empty
		/// repositories.
		/// </summary>
		private readonly IRepositoryLibrary repo = new MemoryRepositoryLibrary();

		/// <summary>
		/// Sums every matching row and returns 0 when none exists.
		/// </summary>
		private int CountAt(int date, int number)
		{
			return repo.Get<IRetentionRepository>().Query(date, number).Sum(x => x.Count);
		}

		/// <summary>
		/// Sorting makes the comparison independent of query order.
		/// </summary>
		private List<string> Rows(IEnumerable<Retention> retentions)
		{
			return retentions.Select(x => x.Date + ":" + x.Number + ":" + x.Count).OrderBy(x => x).ToList();
		}

		[Fact]
		public void AddUserRetentionCountsOnceADayAtTheOffsetSinceSignup()
		{
			int today = CustomDate.Days;
			Assert.True(UserRetention.AddUserRetention(repo, 1));
			Assert.False(UserRetention.AddUserRetention(repo, 1));
			Assert.Equal(1, CountAt(today, 0));

			UserRetention.ImportUser(repo, 2, CustomDate.Now - 7 * 86400, CustomDate.Now - 3 * 86400);
			Assert.True(UserRetention.AddUserRetention(repo, 2));
			Assert.Equal(1, CountAt(today - 7, 7));
		}

		[Fact]
		public void AddUserRetentionDependOnCreateTimeRefusesOnceTheSignupTimeOfDayHasPassed()
		{
			int today = CustomDate.Days;
			Assert.True(UserRetention.AddUserRetentionDependOnCreateTime(repo, 1));
			Assert.False(UserRetention.AddUserRetentionDependOnCreateTime(repo, 1));
			Assert.Equal(1, CountAt(today, 0));

			int now = CustomDate.Now;
			int startOfToday = now - now % 86400;
			// One second before midnight two days back is 23:59:59 on day today - 3. That time of
			// day has not yet come today, so the login counts at offset 3.
			UserRetention.ImportUser(repo, 2, startOfToday - 2 * 86400 - 1, startOfToday - 2 * 86400 - 1);
			Assert.True(UserRetention.AddUserRetentionDependOnCreateTime(repo, 2));
			Assert.Equal(1, CountAt(today - 3, 3));
			Assert.False(UserRetention.AddUserRetentionDependOnCreateTime(repo, 2));

			// Midnight of day today - 3 is a time of day that has already passed today, so the
			// login is refused and the count stays at 1.
			UserRetention.ImportUser(repo, 3, startOfToday - 3 * 86400, startOfToday - 3 * 86400);
			Assert.False(UserRetention.AddUserRetentionDependOnCreateTime(repo, 3));
			Assert.Equal(1, CountAt(today - 3, 3));
		}

		[Fact]
		public void GetRetentionsOfOneDayKeepsOffsetsUpToPeriod()
		{
			int now = CustomDate.Now;
			int today = CustomDate.Days;
			UserRetention.ImportUser(repo, 1, now - 5 * 86400, now - 2 * 86400);
			UserRetention.ImportUser(repo, 2, now - 5 * 86400, now);
			UserRetention.ImportUser(repo, 3, now - 4 * 86400, now);
			// User 2's offset of 5 is greater than the period of 3, and user 3 signed up on a
			// different day, so only offsets 0 and 3 of day today - 5 remain.
			Assert.Equal(new List<string> { (today - 5) + ":0:2", (today - 5) + ":3:1" }, Rows(UserRetention.GetRetentions(repo, today - 5, 3)));
		}

		[Fact]
		public void GetRetentionsBetweenDaysLeavesOutTheBoundsAndGreaterOffsets()
		{
			int now = CustomDate.Now;
			int today = CustomDate.Days;
			for (int i = 1; i <= 4; i++)
				UserRetention.ImportUser(repo, i, now - (i + 1) * 86400, now);
			// Users 1 to 4 sign up on days today - 2 to today - 5, with offsets 2 to 5. Both
			// bounds are left out, and offset 4 is greater than 3.
			Assert.Equal(new List<string> { (today - 4) + ":0:1", (today - 3) + ":0:1", (today - 3) + ":3:1" }, Rows(UserRetention.GetRetentions(repo, today - 5, today - 2, 3)));
		}

		[Fact]
		public void ImportUserCountsSignupDayAndLastLoginOffsetOnce()
		{
			int now = CustomDate.Now;
			int today = CustomDate.Days;
			Assert.True(UserRetention.ImportUser(repo, 1, now - 6 * 86400, now - 2 * 86400));
			Assert.False(UserRetention.ImportUser(repo, 1, now - 6 * 86400, now - 2 * 86400));
			Assert.True(UserRetention.ImportUser(repo, 2, now - 6 * 86400, now - 6 * 86400));
			// User 2's last login falls on its signup day, so it adds only to offset 0, which
			// gives a count of 2. The repeated import adds nothing.
			Assert.Equal(new List<string> { (today - 6) + ":0:2", (today - 6) + ":4:1" }, Rows(repo.Get<IRetentionRepository>().Query()));
		}
	}
}
