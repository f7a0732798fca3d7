// Stand-in for ADOX (the ADO extensions for DDL, a Windows-only COM library): Catalog.Create makes
// the empty database file that the connection string's "Data Source=" names, as SQLite reads it.
using Mono.Data.Sqlite;

namespace ADOX
{
	internal class Catalog
	{
		public object Create(string connectString)
		{
			SqliteConnection.CreateFile(System.Data.OleDb.OleDbConnection.DataSource(connectString));
			return null;
		}
	}
}
