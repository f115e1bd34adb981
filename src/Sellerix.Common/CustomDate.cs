using System;

namespace Sellerix.Common
{
	public static class CustomDate
	{
		// Whole seconds since 1970-01-01 UTC.
		public static int Now
		{
			get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
		}

		// Today as whole days since DateTime.MinValue, got as ImportUser gets a day from a timestamp.
		public static int Days
		{
			get { return new TimeSpan(DateTimeFromSeconds(Now).Date.Ticks).Days; }
		}

		public static DateTime DateTimeFromSeconds(int seconds)
		{
			return DateTime.UnixEpoch.AddSeconds(seconds);
		}
	}
}
