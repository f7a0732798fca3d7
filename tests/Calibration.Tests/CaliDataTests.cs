/*
 * Round-trip tests of CaliData on a file in the temp folder. NewFile builds the file and its base
 * tables, values are set in memory, Save writes them under one CaliType, and DialogRun.Load reads
 * them back into a fresh CaliData. xUnit makes a new instance for each test, so each test gets its
 * own GUID-named file, which Dispose deletes afterwards.
 */
using System;
using System.IO;
using Calibration;
using Xunit;

namespace Calibration.Tests
{
	public class CaliDataTests : IDisposable
	{
		readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "&S1.cali");

		public void Dispose()
		{
			File.Delete(file);
		}

		CaliData NewFile()
		{
			var cali = new CaliData();
			Assert.True(cali.NewFile(file));
			Assert.True(cali.OpenConnect(file));
			cali.CreateTable();
			cali.CloseConnect();
			return cali;
		}

		/// <summary>
		/// The type is set on the object before SaveTable, and the type's table is made only when
		/// it is missing, so a second save of the same type reuses that table.
		/// </summary>
		static void Save(string file, CaliData cali, CaliType type)
		{
			cali.type = type;
			cali.OpenConnect(file);
			if (!cali.TableExist(type)) cali.CreateCaliTypeTable(type);
			cali.SaveTable(type);
			cali.CloseConnect();
		}

		[Fact]
		public void CalibrateRecordRoundTrips()
		{
			var cali = NewFile();
			cali.Coef[0].Spm_K[0] = 2.5f;
			cali.Coef[0].Spm_B[2] = -0.75f;
			cali.Coef[0].ZDEN[3] = 123.5f;
			cali.Coef[0].BKG[5] = 9.25f;
			cali.Sect[2].STD[1] = 0.05f;
			cali.Sect[4].CAL[3] = 456.5f;
			cali.Sect[3].LLD[1] = 77;
			cali.Sect[1].SpmData[0, 10] = 1.5f;
			cali.Sect[5].SpmData[1, 511] = 8.25f;
			Save(file, cali, CaliType.Calibrate);

			var back = DialogRun.Load(file, CaliType.Calibrate);
			Assert.Equal(2.5f, back.Coef[0].Spm_K[0]);
			Assert.Equal(-0.75f, back.Coef[0].Spm_B[2]);
			Assert.Equal(123.5f, back.Coef[0].ZDEN[3]);
			Assert.Equal(9.25f, back.Coef[0].BKG[5]);
			Assert.Equal(0.05f, back.Sect[2].STD[1]);
			Assert.Equal(456.5f, back.Sect[4].CAL[3]);
			Assert.Equal(77, back.Sect[3].LLD[1]);
			Assert.Equal(1.5f, back.Sect[1].SpmData[0, 10]);
			Assert.Equal(8.25f, back.Sect[5].SpmData[1, 511]);
		}

		[Fact]
		public void CheckTypeSavesItsOwnTableAndCalibrateDropsIt()
		{
			var cali = NewFile();
			cali.Coef[0].Spm_K[0] = 3f;
			cali.Sect[2].ZDEN = 2.2f;
			Save(file, cali, CaliType.Calibrate);

			// Spm_K changes before the Verify save, yet loading Verify still expects 3. A check
			// type is expected to take its coefficients from the Calibrate save and only section
			// values such as ZDEN from its own table.
			cali.Coef[0].Spm_K[0] = 7f;
			cali.Sect[2].ZDEN = 2.6f;
			Save(file, cali, CaliType.Verify);

			var verify = DialogRun.Load(file, CaliType.Verify);
			Assert.Equal(3f, verify.Coef[0].Spm_K[0]);
			Assert.Equal(2.6f, verify.Sect[2].ZDEN);
			Assert.Equal(2.2f, DialogRun.Load(file, CaliType.Calibrate).Sect[2].ZDEN);

			// Saving Calibrate again is expected to leave only the Calibrate table, with no
			// check-type table left.
			Save(file, cali, CaliType.Calibrate);
			cali.OpenConnect(file);
			Assert.False(cali.TableExist(CaliType.Verify));
			Assert.False(cali.TableExist(CaliType.Before));
			Assert.True(cali.TableExist(CaliType.Calibrate));
			cali.CloseConnect();
		}

		[Fact]
		public void CheckTypeWithoutItsTableStillLoadsCoefficients()
		{
			var cali = NewFile();
			cali.Coef[0].Spm_K[2] = 4.5f;
			Save(file, cali, CaliType.Calibrate);

			// After has no table of its own here, yet its coefficients still load.
			Assert.Equal(4.5f, DialogRun.Load(file, CaliType.After).Coef[0].Spm_K[2]);
		}
	}
}
