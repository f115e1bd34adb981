/*
 * Declares finding a user by id and creating one with its signup and login times.
 */
using Sellerix.UserRetention.DAL.Models;

namespace Sellerix.UserRetention.DAL.Repository
{
	public interface IUserRepository
	{
		User Find(long userId);
		User Create(long userId, int createdAt, int createdAtDay, int lastLoginedAt, int lastLoginedAtDay);
	}
}
