// Stand-in for the Jet OLE DB provider behind System.Data.OleDb, which exists only on Windows.
// Only the members that CaliData calls, handing the work on to SQLite through Mono.Data.Sqlite;
// the connection string's "Data Source=" names the database file.
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal class OleDbConnection
	{
		internal SqliteConnection Sqlite = new SqliteConnection();
		string connectionString;

		public string ConnectionString
		{
			get { return connectionString; }
			set
			{
				connectionString = value;
				Sqlite.ConnectionString = "Data Source=" + DataSource(value);
			}
		}

		// The database file that a connection string's "Data Source=" names; ADOX's Catalog reads it too.
		internal static string DataSource(string connectionString)
		{
			const string key = "Data Source=";
			// This stub takes everything after the last "Data Source=" as the file name, matching
			// the key with its case as written. Any key that follows it becomes part of the path.
			// The real OleDbConnection instead parses the string into separate semicolon-delimited
			// keys.
			return connectionString.Substring(connectionString.LastIndexOf(key) + key.Length);
		}

		public void Open()
		{
			Sqlite.Open();
		}

		public void Close()
		{
			Sqlite.Close();
		}
	}

	internal class OleDbCommand
	{
		OleDbConnection connection;
		SqliteCommand command = new SqliteCommand();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}

		public OleDbConnection Connection
		{
			get { return connection; }
			set { connection = value; command.Connection = value.Sqlite; }
		}

		public string CommandText
		{
			get { return command.CommandText; }
			set { command.CommandText = value; }
		}

		public int ExecuteNonQuery()
		{
			return command.ExecuteNonQuery();
		}

		public OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			return new OleDbDataReader(command.ExecuteReader(behavior));
		}
	}

	internal class OleDbDataReader : IDisposable
	{
		SqliteDataReader reader;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public bool Read()
		{
			return reader.Read();
		}

		public string GetString(int ordinal)
		{
			return reader.GetString(ordinal);
		}

		public long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
		{
			return reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		}

		public void Dispose()
		{
			reader.Dispose();
		}
	}

	internal class OleDbDataAdapter
	{
		internal SqliteDataAdapter Sqlite;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			Sqlite = new SqliteDataAdapter(selectCommandText, selectConnection.Sqlite);
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			return Sqlite.Fill(dataSet, srcTable);
		}

		public int Update(DataSet dataSet, string srcTable)
		{
			return Sqlite.Update(dataSet, srcTable);
		}
	}

	internal class OleDbCommandBuilder
	{
		SqliteCommandBuilder builder;

		public OleDbCommandBuilder(OleDbDataAdapter adapter)
		{
			builder = new SqliteCommandBuilder(adapter.Sqlite);
		}
	}
}
