// Stand-in for the report library (CaliReport.dll). The printer is a device: the report is plain
// text on standard output. It reads the .cali file as the Jet stand-in writes it, in SQLite.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace CaliReport
{
	public class ExportFun
	{
		static readonly string[][] TypeTables = {
			new[] { "Coef", "Calibrate" }, new[] { "Verify" }, new[] { "Before" }, new[] { "After" } };

		public void PrintCaliReport(string caliFile, int caliTypeIndex, bool allTypes)
		{
			using (var connection = new SqliteConnection("Data Source=" + caliFile))
			{
				connection.Open();
				Console.WriteLine("Calibration report: " + caliFile);
				PrintTable(connection, "CaliInfo");
				if (allTypes)
				{
					foreach (string[] tables in TypeTables)
						foreach (string table in tables)
							PrintTable(connection, table);
				}
				else if (caliTypeIndex >= 0 && caliTypeIndex < TypeTables.Length)
				{
					foreach (string table in TypeTables[caliTypeIndex])
						PrintTable(connection, table);
				}
			}
		}

		static void PrintTable(SqliteConnection connection, string table)
		{
			var exists = new SqliteCommand("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @name", connection);
			exists.Parameters.AddWithValue("@name", table);
			if (Convert.ToInt32(exists.ExecuteScalar()) == 0)
				return;
			Console.WriteLine("[" + table + "]");
			using (IDataReader reader = new SqliteCommand("SELECT * FROM " + table, connection).ExecuteReader())
			{
				while (reader.Read())
				{
					var fields = new string[reader.FieldCount];
					for (int i = 0; i < reader.FieldCount; i++)
					{
						object value = reader.GetValue(i);
						fields[i] = reader.GetName(i) + "=" + (value is byte[] ? ((byte[])value).Length + " bytes" : value.ToString());
					}
					Console.WriteLine(string.Join(" ", fields));
				}
			}
		}
	}
}
