/*
 * Holds a user's signup and last-login times, each in seconds and in days.
 */
namespace Sellerix.UserRetention.DAL.Models
{
	public class User
	{
		public int CreatedAt { get; set; }
		public int CreatedAtDay { get; set; }
		public int LastLoginedAt { get; set; }
		public int LastLoginedAtDay { get; set; }
	}
}
