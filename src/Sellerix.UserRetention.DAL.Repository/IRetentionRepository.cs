/*
 * Declares storage for retention rows: query all rows, rows of one signup day, or rows of one day
 * and offset, and create a row.
 */
using System.Collections.Generic;
using Sellerix.UserRetention.DAL.Models;

namespace Sellerix.UserRetention.DAL.Repository
{
	public interface IRetentionRepository
	{
		IEnumerable<Retention> Query();
		IEnumerable<Retention> Query(int date);
		IEnumerable<Retention> Query(int date, int number);
		Retention Create(int date, int number);
	}
}
