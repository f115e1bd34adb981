using System.Linq;
using Sellerix.DAL.IRepositories;
using Sellerix.UserRetention.DAL.Repository;

namespace Example
{
	/// <summary>
	/// Plays the library's caller: hands out one repository of each kind.
	/// </summary>
	public class MemoryRepositoryLibrary : IRepositoryLibrary
	{
		private readonly object[] repositories = { new UserRepository(), new RetentionRepository() };

		public T Get<T>()
		{
			return repositories.OfType<T>().First();
		}
	}
}
