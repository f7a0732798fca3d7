using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Calibration.Tests
{
	public class SaveLoadPrintTests
	{
		static string Flat()
		{
			return DialogRun.Spectrum(c => 10, 0);
		}

		static void Save(DialogRun run, CaliType type)
		{
			run.Get<ComboBox>("comboBoxCaliType").SelectedIndex = (int)type;
			run.Click("buttonSave");
			run.Pump(() => false, 0.3);
		}

		[Fact]
		public void SaveWritesTheFileAndTheCurveRowAndAsksBeforeOverwriting()
		{
			using (var run = new DialogRun(Flat()))
			{
				int saved = 0;
				run.Dialog.SaveCaliData += delegate { saved++; };
				run.Get<ComboBox>("comboBoxToolSN").Text = "T5";
				run.Get<ComboBox>("comboBoxRadioSN").Text = "S5";
				var cali = (CaliData)run.Field("Cali");
				cali.Coef[0].Spm_K[2] = 0.25f;
				cali.Coef[0].BKG[5] = 6f;
				Save(run, CaliType.Calibrate);

				string file = DialogRun.CaliDir + "T5&S5.cali";
				Assert.True(File.Exists(file));
				DataRow curve = run.Host.DS.Tables["CURVE"].Rows[1];
				// Of the 18 CURVE coefficients, COEF5 is expected to carry Spm_K[2] and COEF18 to
				// carry BKG[5].
				Assert.Equal(0.25f, curve["COEF5"]);
				Assert.Equal(6f, curve["COEF18"]);
				Assert.Equal(1, saved);
				Assert.Contains("T5", run.Get<ComboBox>("comboBoxToolSN").Items.Cast<string>());
				Assert.Empty(run.Boxes);

				// The second Calibrate save raises one box; answering No must leave the file's
				// 0.25 in place.
				run.Answer = DialogResult.No;
				cali.Coef[0].Spm_K[2] = 0.5f;
				Save(run, CaliType.Calibrate);
				Assert.Single(run.Boxes);
				Assert.Equal(0.25f, DialogRun.Load(file, CaliType.Calibrate).Coef[0].Spm_K[2]);

				// A Verify save into the existing file raises no further box but still fires
				// SaveCaliData and adds the Verify table.
				Save(run, CaliType.Verify);
				Assert.Single(run.Boxes);
				Assert.Equal(2, saved);
				var check = new CaliData();
				check.OpenConnect(file);
				Assert.True(check.TableExist(CaliType.Verify));
				check.CloseConnect();
			}
		}

		static string CaliFile(string name, float peak, float std)
		{
			// Once the file is chosen, Sect[0].CAL[0] is expected in textBoxM00 and Sect[2].STD[0]
			// in StdMG_DEN.
			return DialogRun.CaliFile(name, cali => { cali.Sect[0].CAL[0] = peak; cali.Sect[2].STD[0] = std; });
		}

		[Fact]
		public void ChoosingToolAndSourceLoadsTheirFile()
		{
			using (var run = new DialogRun(Flat(), CaliFile("T1&S1", 21, 1.5f), CaliFile("T2&S2", 24, 2.5f)))
			{
				var tools = run.Get<ComboBox>("comboBoxToolSN");
				var sources = run.Get<ComboBox>("comboBoxRadioSN");
				tools.SelectedItem = "T2";
				sources.SelectedItem = "S2";
				Assert.Equal("24", run.Text("textBoxM00"));
				Assert.Equal("2.5", run.Text("StdMG_DEN"));
				tools.SelectedItem = "T1";
				sources.SelectedItem = "S1";
				Assert.Equal("21", run.Text("textBoxM00"));
				Assert.Empty(run.Boxes);
			}
		}

		[Fact]
		public void PrintHandsTheFileAndTypeToTheReportLibrary()
		{
			using (var run = new DialogRun(Flat(), CaliFile("T1&S1", 21, 1.5f)))
			{
				TextWriter console = Console.Out;
				var report = new StringWriter();
				Console.SetOut(report);
				try
				{
					run.Click("buttonPrint");
					Assert.Contains("T1&S1.cali", report.ToString());
					Assert.Contains("[Calibrate]", report.ToString());
					Assert.DoesNotContain("[Verify]", report.ToString());

					report.GetStringBuilder().Clear();
					// The print-all item is expected to print every type's tables together with
					// CaliInfo.
					run.Get<Button>("buttonPrint").ContextMenuStrip.Items["MenuItemPrintALL"].PerformClick();
					Assert.Contains("[Coef]", report.ToString());
					Assert.Contains("[CaliInfo]", report.ToString());
				}
				finally
				{
					Console.SetOut(console);
				}
				Assert.Empty(run.Boxes);
			}
		}

		[Fact]
		public void CloseStopsTheTimerAndClosesTheAreas()
		{
			using (var run = new DialogRun(Flat()))
			{
				run.Pump(() => false, 0.3);
				run.Dialog.Close();
				// Closing is expected to stop timer1 and leave both areas' Address at 0.
				Assert.False(((Timer)run.Field("timer1")).Enabled);
				Assert.Equal(0, ((ShareMem.SharedMemoryEx)run.Field("OrigMem")).Address);
				Assert.Equal(0, ((ShareMem.SharedMemoryEx)run.Field("CommMem")).Address);
			}
		}
	}
}
