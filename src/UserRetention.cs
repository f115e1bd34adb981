/*
 * Counts returning users by the day they signed up and the number of days since then, keeping one
 * (signup day, day offset) row per pair. Each login path finds or creates the user, rejects repeat
 * counts, moves the user's last-login fields to now, and increments the matching row. Each row is
 * created under one shared lock and re-queried first. Import adds a user once with fixed times and
 * counts the signup day plus the last-login offset. Reads filter rows by signup day and maximum
 * offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sellerix.Common;
using Sellerix.DAL.IRepositories;
using Sellerix.UserRetention.DAL.Models;
using Sellerix.UserRetention.DAL.Repository;

namespace Sellerix.UserRetention.Logic
{
	public class UserRetention
	{
		/// <summary>
		/// Static, so one lock covers every repository library and all three row-creation paths in
		/// the process.
		/// </summary>
		private static readonly Object RetentionLockObj = new object();

		public static bool AddUserRetention(IRepositoryLibrary repo, long userId)
		{
			IUserRepository userRepository = repo.Get<IUserRepository>();
			User user = userRepository.Find(userId);
			int today = CustomDate.Days;
			if (user == null)
			{
				int timestamp = CustomDate.Now;

				user = userRepository.Create(userId, timestamp, today, timestamp, today);
			}
			else if ((user.LastLoginedAtDay == user.CreatedAtDay && user.CreatedAtDay == today) ||
					 user.LastLoginedAtDay == today)
			{
				return false;
			}
			int createdAtDay=user.CreatedAtDay;
			user.LastLoginedAt = CustomDate.Now;
			user.LastLoginedAtDay = today;
			// For example, created on day 100 and returning on day 103 gives offset 3. A brand-new
			// user gets offset 0.
			int retentionNumber = today - createdAtDay;
			IRetentionRepository retentionRepository = repo.Get<IRetentionRepository>();
			Retention retention = retentionRepository.Query(createdAtDay, retentionNumber).FirstOrDefault();
			if (retention == null)
			{
				lock (RetentionLockObj)
				{
					// Queries again inside the lock so that two callers that both missed the row
					// do not each create one.
					retention = retentionRepository.Query(createdAtDay, retentionNumber).FirstOrDefault();
					if (retention == null)
						retention = retentionRepository.Create(createdAtDay, retentionNumber);
				}
			}
			lock (RetentionLockObj)
				retention.Count++;
			return true;
		}
		public static bool AddUserRetentionDependOnCreateTime(IRepositoryLibrary repo, long userId)
		{
			IUserRepository userRepository = repo.Get<IUserRepository>();
			User user = userRepository.Find(userId);
			int today = CustomDate.Days;
			if (user == null)
			{
				int timestamp = CustomDate.Now;

				user = userRepository.Create(userId, timestamp, today, timestamp, today);
			}
			else if ((user.LastLoginedAtDay == user.CreatedAtDay && user.CreatedAtDay == today) ||
					 user.LastLoginedAtDay == today ||
					 user.CreatedAt + 86400 * (today - user.CreatedAtDay) <= CustomDate.Now)
			{
				return false;
			}
			int createdAtDay = user.CreatedAtDay;
			user.LastLoginedAt = CustomDate.Now;
			user.LastLoginedAtDay = today;
			int retentionNumber = today - createdAtDay;
			IRetentionRepository retentionRepository = repo.Get<IRetentionRepository>();
			Retention retention = retentionRepository.Query(createdAtDay, retentionNumber).FirstOrDefault();
			if (retention == null)
			{
				lock (RetentionLockObj)
				{
					retention = retentionRepository.Query(createdAtDay, retentionNumber).FirstOrDefault();
					if (retention == null)
						retention = retentionRepository.Create(createdAtDay, retentionNumber);
				}
			}
			lock (RetentionLockObj)
				retention.Count++;
			return true;
		}
		public static List<Retention> GetRetentions(IRepositoryLibrary repo, int date, int period)
		{
			// Includes offsets up to and including period for the single signup day given.
			return repo.Get<IRetentionRepository>().Query(date).Where(x => x.Number <= period).ToList();
		}
		public static List<Retention> GetRetentions(IRepositoryLibrary repo, int minDate, int maxDate, int period)
		{
			// Both date bounds are exclusive, so minDate 10 and maxDate 13 return only days 11 and
			// 12.
			return repo.Get<IRetentionRepository>().Query().Where(x => x.Date > minDate && x.Date < maxDate && x.Number <= period).ToList();
		}
		/// <summary>
		/// In case all action are already done, so there are no duplication
		/// </summary>
		public static bool ImportUser(IRepositoryLibrary repo, long userId, int createdAt, int lastLoginAt)
		{
			IUserRepository userRepository = repo.Get<IUserRepository>();
			if (userRepository.Find(userId) != null)
			{
				return false;
			}

			// These are whole days since DateTime.MinValue for the calendar date of each
			// timestamp.
			int createdDate = new TimeSpan(CustomDate.DateTimeFromSeconds(createdAt).Date.Ticks).Days;
			int lastLoginedDate = new TimeSpan(CustomDate.DateTimeFromSeconds(lastLoginAt).Date.Ticks).Days;
			userRepository.Create(userId, createdAt, createdDate, lastLoginAt, lastLoginedDate);
			IRetentionRepository retentionRepository = repo.Get<IRetentionRepository>();

			// For example, created on day 50 and last seen on day 57 adds one count to (50, 0) and
			// one to (50, 7).
			RetentionAdd(retentionRepository, createdDate, 0);
			if (lastLoginedDate > createdDate)
				RetentionAdd(retentionRepository, createdDate, lastLoginedDate - createdDate);
			return true;
		}
		private static Retention RetentionAdd(IRetentionRepository retentionRepository, int createdAtDay, int retentionNumber)
		{
			Retention retention = retentionRepository.Query(createdAtDay, retentionNumber).FirstOrDefault();
			if (retention == null)
			{
				lock (RetentionLockObj)
				{
					retention = retentionRepository.Query(createdAtDay, retentionNumber).FirstOrDefault();
					if (retention == null)
						retention = retentionRepository.Create(createdAtDay, retentionNumber);
				}
			}
			lock (RetentionLockObj)
				retention.Count++;
			return retention;
		}
	}
}
