namespace Sellerix.DAL.IRepositories
{
	/// <summary>
	/// Hands out a repository by its interface. The library's caller hands it in.
	/// </summary>
	public interface IRepositoryLibrary
	{
		T Get<T>();
	}
}
