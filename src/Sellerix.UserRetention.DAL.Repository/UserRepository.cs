/*
 * Keeps users in a dictionary keyed by id and returns the stored objects themselves.
 */
using System.Collections.Generic;
using Sellerix.UserRetention.DAL.Models;

namespace Sellerix.UserRetention.DAL.Repository
{
	// Keeps the users in memory and hands out the very objects it keeps.
	public class UserRepository : IUserRepository
	{
		private readonly Dictionary<long, User> users = new Dictionary<long, User>();

		public User Find(long userId)
		{
			User user;
			// Leaves user null when the id is unknown, so Find returns null.
			users.TryGetValue(userId, out user);
			return user;
		}

		public User Create(long userId, int createdAt, int createdAtDay, int lastLoginedAt, int lastLoginedAtDay)
		{
			User user = new User
			{
				CreatedAt = createdAt,
				CreatedAtDay = createdAtDay,
				LastLoginedAt = lastLoginedAt,
				LastLoginedAtDay = lastLoginedAtDay
			};
			// Dictionary.Add throws ArgumentException for an id that already exists, so callers
			// must check with Find first.
			users.Add(userId, user);
			return user;
		}
	}
}
