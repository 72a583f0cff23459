/*
 * Reads the VALNODEX connection string from the application configuration on each construction.
 */
using System.Configuration;

namespace VALNODEX
{
	public class dbconfig
	{
		public string connection_string = ConfigurationManager.ConnectionStrings["VALNODEX"].ConnectionString;
	}
}
