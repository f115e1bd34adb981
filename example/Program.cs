/*
 * Runs each retention operation once against in-memory repositories and prints what it returns.
 * Users and logins are counted in rows of signup day, days since signup, and number of users. The
 * import of an id that already exists and the first and second logins of a new user show the
 * difference between the returned flags.
 */
using System;
using System.Collections.Generic;
using Sellerix.Common;
using Sellerix.DAL.IRepositories;
using Sellerix.UserRetention.DAL.Models;
using Sellerix.UserRetention.Logic;

namespace Example
{
	public class Program
	{
		public static void Main()
		{
			IRepositoryLibrary repo = new MemoryRepositoryLibrary();
			// Now is in Unix seconds and today is in whole days, so a timestamp k days back is now
			// - k * 86400.
			int now = CustomDate.Now;
			int today = CustomDate.Days;
			Console.WriteLine("import user 1, signed up 7 days ago, last seen 3 days ago: " + UserRetention.ImportUser(repo, 1, now - 7 * 86400, now - 3 * 86400));
			Console.WriteLine("import user 1 again: " + UserRetention.ImportUser(repo, 1, now, now));
			Console.WriteLine("login of user 1: " + UserRetention.AddUserRetention(repo, 1));
			Console.WriteLine("login of new user 2: " + UserRetention.AddUserRetention(repo, 2));
			Console.WriteLine("login of user 2 again: " + UserRetention.AddUserRetention(repo, 2));
			Console.WriteLine("login of new user 3 by signup time: " + UserRetention.AddUserRetentionDependOnCreateTime(repo, 3));
			Console.WriteLine("rows of day " + (today - 7) + " up to offset 7 (signup day, offset, count):");
			Print(UserRetention.GetRetentions(repo, today - 7, 7));
			// Both bounds are left out, so days today - 7 through today are printed.
			Console.WriteLine("rows of days after " + (today - 8) + " and before " + (today + 1) + " up to offset 7:");
			Print(UserRetention.GetRetentions(repo, today - 8, today + 1, 7));
		}

		private static void Print(List<Retention> retentions)
		{
			foreach (Retention retention in retentions)
				Console.WriteLine(retention.Date + ", " + retention.Number + ", " + retention.Count);
		}
	}
}
