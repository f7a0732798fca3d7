// Stand-in for the logging host's acquisition library (AceSample.dll): only the DS tables that
// the calibration dialog reads and writes. The host fills their rows.
using System;
using System.Data;

namespace AceSample
{
	public class AceControl
	{
		DataSet ds = new DataSet();

		public AceControl()
		{
			// One row an origin, found by its name; ORIGININDEX is the index into
			// COMM_BUF.BufferRecord.RealOrigPtr.
			DataTable origin = ds.Tables.Add("ORIGIN");
			origin.Columns.Add("NAME", typeof(string));
			origin.Columns.Add("ORIGININDEX", typeof(int));
			origin.PrimaryKey = new DataColumn[] { origin.Columns["NAME"] };

			// One row a curve number; ORIG1 names the 256-channel spectrum origin, ORIG2 the SFT one.
			DataTable curve = ds.Tables.Add("CURVE");
			curve.Columns.Add("ORIG1", typeof(string));
			curve.Columns.Add("ORIG2", typeof(string));
			for (int i = 1; i <= 18; i++)
				curve.Columns.Add("COEF" + i, typeof(float));
		}

		public DataSet DS
		{
			get { return ds; }
		}
	}
}
