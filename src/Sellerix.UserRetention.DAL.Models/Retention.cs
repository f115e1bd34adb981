namespace Sellerix.UserRetention.DAL.Models
{
	public class Retention
	{
		// The signup day and the days since signup.
		public int Date { get; set; }
		public int Number { get; set; }
		public int Count { get; set; }
	}
}
