/*
 * Holds the database host and password in static fields shared across the process; the setters are
 * internal, so only code in this assembly can assign them.
 */
namespace DatabaseCredentials
{
	internal class DbCredentials
	{
		private static string dbHost;

		private static string dbPassword;

		public static string GetDbHost()
		{
			return DbCredentials.dbHost;
		}

		internal static void SetDbHost(string host)
		{
			DbCredentials.dbHost = host;
		}

		public static string GetDbPassword()
		{
			return DbCredentials.dbPassword;
		}

		internal static void SetDbPassword(string password)
		{
			DbCredentials.dbPassword = password;
		}
	}
}
