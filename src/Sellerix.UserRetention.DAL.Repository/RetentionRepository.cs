/*
 * Keeps retention rows in one list. The filtered queries use LINQ Where, which runs only when the
 * result is enumerated, so rows added before then are included.
 */
using System.Collections.Generic;
using System.Linq;
using Sellerix.UserRetention.DAL.Models;

namespace Sellerix.UserRetention.DAL.Repository
{
	// Keeps the rows in memory and hands out the very objects it keeps.
	public class RetentionRepository : IRetentionRepository
	{
		private readonly List<Retention> retentions = new List<Retention>();

		public IEnumerable<Retention> Query()
		{
			return retentions;
		}

		public IEnumerable<Retention> Query(int date)
		{
			return retentions.Where(x => x.Date == date);
		}

		public IEnumerable<Retention> Query(int date, int number)
		{
			return Query(date).Where(x => x.Number == number);
		}

		/// <summary>
		/// Adds a row even when one with the same date and number already exists. The new row's
		/// Count starts at 0.
		/// </summary>
		public Retention Create(int date, int number)
		{
			Retention retention = new Retention { Date = date, Number = number };
			retentions.Add(retention);
			return retention;
		}
	}
}
