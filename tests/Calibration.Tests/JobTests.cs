using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Calibration.Tests
{
	/// <summary>
	/// Rate's divisor is 2242 ticks of 0.000223 s, which is 0.499966 s, so Rate(10) is about
	/// 20.0014 counts per second.
	/// </summary>
	public class JobTests
	{
		// Counts per second of a channel that holds n counts in every 0.5 s record.
		static double Rate(int n) { return n / (2242 * 0.000223); }

		/// <summary>
		/// Starts the job with interval 5 and waits up to 9 seconds for the button to come back
		/// enabled, which the test takes as the job's end. The host writes one record every 500 ms.
		/// </summary>
		static void Sample(DialogRun run, string button)
		{
			run.Get<NumericUpDown>("numericInterval").Value = 5;
			run.Click(button);
			Assert.True(run.Pump(() => run.Get<Button>(button).Enabled, 9));
		}

		static CaliData Cali(DialogRun run)
		{
			return (CaliData)run.Field("Cali");
		}

		[Fact]
		public void SamplePeaksGivesChannelKAndBAndMovesOnToBackground()
		{
			using (var run = new DialogRun(DialogRun.Spectrum(c => c == 21 ? 900 : c == 232 ? 400 : 10, 100)))
			{
				Sample(run, "buttonSamplePeak");
				// The counts sit at indexes 21 and 232, and the peaks are expected as 22 and 233.
				// So K = 600 / (233 - 22) = 600 / 211 ≈ 2.8436 and B = 60 - 22K, which puts the
				// peaks at 60 and 660.
				Assert.Equal("22", run.Text("textBoxM00"));
				Assert.Equal("233", run.Text("textBoxM01"));
				Assert.Equal((float)(600.0 / 211), Cali(run).Coef[0].Spm_K[0]);
				Assert.Equal((float)(60 - 22 * Cali(run).Coef[0].Spm_K[0]), Cali(run).Coef[0].Spm_B[0]);
				Assert.Equal(2, run.Field("SampleCount"));
			}
		}

		[Fact]
		public void SampleBackgroundGivesBkg()
		{
			using (var run = new DialogRun(DialogRun.Spectrum(c => 10, 3)))
			{
				Sample(run, "buttonSampleBKG");
				CaliData cali = Cali(run);
				// K 1 and B 0: the first window is channels 59 to 99, 40 channels' worth.
				Assert.Equal(40 * Rate(10), cali.Coef[0].BKG[0], 2);
				// BKG[0] above is about 40 × 20.0014 = 800.05 per second, and BKG[4] is expected
				// to hold the record's SFT value, 3, unchanged.
				Assert.Equal(3f, cali.Coef[0].BKG[4]);
				Assert.Equal(cali.Sect[1].CAL[0].ToString(), run.Text("textBoxM20"));
				Assert.Equal(cali.Sect[1].CAL[4].ToString(), run.Text("textBoxM24"));
			}
		}

		[Fact]
		public void LiveRatesOfAStandardHaveTheBackgroundTakenOff()
		{
			string file = DialogRun.CaliFile("T1&S1", c => c.Coef[0].BKG[0] = 100);
			using (var run = new DialogRun(DialogRun.Spectrum(c => 10, 0), file))
			{
				run.Get<RadioButton>("radioMG2").Checked = true;
				// Waits up to 2 seconds, several records, for the first live value. 800.05 less
				// the file's BKG[0] of 100 gives about 700.05.
				Assert.True(run.Pump(() => run.Text("DispValue0") != "", 2));
				Assert.Equal(40 * Rate(10) - 100, double.Parse(run.Text("DispValue0")), 2);
			}
		}

		[Fact]
		public void SampleTheFourStandardsGivesThePeLineAndDensityCoefficients()
		{
			using (var run = new DialogRun(DialogRun.Spectrum(c => 40, 5000)))
			{
				run.Get<ComboBox>("comboBoxCaliType").SelectedIndex = (int)CaliType.Calibrate;
				run.Click("buttonInput");
				string[] standards = { "1.7", "0.01", "2.7", "-0.01", "2.6", "0.16", "1.8", "3.9" };
				string[] fields = { "StdMG_DEN", "StdMG_COR", "StdAL_DEN", "StdAL_COR", "StdCORR_DEN", "StdCORR_COR", "StdPE_Low", "StdPE_High" };
				for (int i = 0; i < fields.Length; i++) run.Get<TextBox>(fields[i]).Text = standards[i];
				run.Click("buttonInputOK");

				string[] radios = { "radioMG", "radioMG2", "radioAL", "radioAL2" };
				string[] rows = { "MG", "MG2", "AL", "AL2" };
				int[] counts = { 40, 25, 20, 30 };
				for (int i = 0; i < 4; i++)
				{
					// Each block gets its own counts (40, 25, 20 or 30, plus c / 50) and an SFT of
					// 4000, 3200, 2400 or 1600, and its results are expected in Sect[2 + i].
					run.SetSpectrum(DialogRun.Spectrum(c => counts[i] + c / 50, 4000 - 800 * i));
					run.Get<RadioButton>(radios[i]).Checked = true;
					Sample(run, "buttonSampleZDEN");
					Assert.Equal(Cali(run).Sect[2 + i].CAL[0].ToString(), run.Text(rows[i] + "_SOFT"));
					Assert.Equal(Cali(run).Sect[2 + i].CAL[5].ToString(), run.Text(rows[i] + "_SHR"));
				}
				Assert.Equal("采样完成.", run.Text("StatusTip"));
				CaliData cali = Cali(run);
				Assert.NotEqual(1f, cali.Coef[0].Spm_K[2]);
				for (int i = 0; i < 4; i++)
				{
					Assert.NotEqual(0f, cali.Coef[0].ZDEN[i]);
					Assert.False(float.IsNaN(cali.Coef[0].ZDEN[i]) || float.IsInfinity(cali.Coef[0].ZDEN[i]));
				}
				// The AL and AL+MG blocks lie on count = E1 * exp(-ES * DEN + EA * COR) for one EA, and on
				// the hard count's curve with AS and A1 alike.
				Func<int, double> total = s => cali.Sect[s].CAL[4] / (1 - 2e-6 * cali.Sect[s].CAL[4]);
				Func<int, double> hard = s =>
				{
					float[] c = cali.Sect[s].CAL;
					return (c[2] + c[3]) / (1 - 4e-6 * ((c[0] / c[3] * 1.33 + 1) * c[3] + c[2] + c[1] + 1500));
				};
				foreach (var curve in new[] { Tuple.Create(total, 2), Tuple.Create(hard, 0) })
				{
					// ZDEN[0] and ZDEN[1] are the hard curve's slope and amplitude, and ZDEN[2]
					// and ZDEN[3] the total curve's, the same pairing the next test's hand
					// computation uses.
					float slope = cali.Coef[0].ZDEN[curve.Item2], at = cali.Coef[0].ZDEN[curve.Item2 + 1];
					// Solving count = at × exp(-slope × DEN + EA × COR) for EA gives (ln(count /
					// at) + slope × DEN) / COR, with DEN in STD[0] and COR in STD[1]; the two
					// pairs below must agree to three decimals.
					Func<int, int, double> ea = (sect, std) => (Math.Log(curve.Item1(sect) / at) + slope * cali.Sect[std].STD[0]) / cali.Sect[std].STD[1];
					Assert.Equal(ea(4, 4), ea(5, 3), 3);
				}
			}
		}

		[Fact]
		public void CheckLayerDensityAndPeMatchAHandComputation()
		{
			// Peaks 23 and 230 map to 60 and 660, since 230 - 23 = 207. B2 is chosen so that the
			// flat spectrum's ratio, 40/340, gives ratio × K2 + B2 - 0.1 = 0.25 exactly, so min
			// below is 4.
			const float K = 600f / 207, K2 = 1f, B2 = 0.35f - 40f / 340;
			float[] zden = { 0.5f, 110000f, 0.4f, 54000f };
			string file = DialogRun.CaliFile("T1&S1", c =>
			{
				c.Coef[0].Spm_K[0] = K;
				c.Coef[0].Spm_B[0] = 60 - 23 * K;
				c.Coef[0].Spm_K[2] = K2;
				c.Coef[0].Spm_B[2] = B2;
				zden.CopyTo(c.Coef[0].ZDEN, 0);
			});
			using (var run = new DialogRun(DialogRun.Spectrum(c => 100, 20000), file))
			{
				run.Get<ComboBox>("comboBoxCaliType").SelectedIndex = (int)CaliType.Verify;
				Sample(run, "buttonSampleZDEN");

				// A flat spectrum gives each window its width on the calibrated scale over K.
				double soft = 40 * Rate(100) / K, sft2 = soft, hrd1 = 60 * Rate(100) / K, hrd2 = 340 * Rate(100) / K, ss = 20000;
				double ratio = soft / hrd2;
				double min = 1 / (ratio * K2 + B2 - 0.1);
				// With min = 4 this is -5.054182 + 8.581716 + 4.49 + 0.01624 - 0.00064 ≈ 8.0331.
				double pe = -5.054182 + 4.290858 * Math.Sqrt(min) + 1.1225 * min + 0.001015 * min * min - 0.00001 * min * min * min;
				double hard = (hrd1 + hrd2) / (1 - 4e-6 * ((ratio * 1.33 + 1) * hrd2 + hrd1 + sft2 + 1500));
				double total = ss / (1 - 2e-6 * ss);
				double hl = (Math.Log(zden[1]) - Math.Log(hard)) / zden[0];
				double dl = (Math.Log(zden[3]) - Math.Log(total)) / zden[2];
				// The difference is scaled by 0.498 when hl is below dl and by 0.67 otherwise;
				// ZDEN is expected as hl plus this correction.
				double cor = (hl - dl) * (hl < dl ? 0.498 : 0.67);
				Assert.Equal(pe, double.Parse(run.Text("PE")), 3);
				Assert.Equal(hl + cor, double.Parse(run.Text("ZDEN")), 3);
				Assert.Equal(cor, double.Parse(run.Text("ZCOR")), 3);
			}
		}

		[Fact]
		public void CheckTypeWithoutMasterFileWarnsAndReturnsToCalibrate()
		{
			using (var run = new DialogRun(DialogRun.Spectrum(c => 10, 0)))
			{
				run.Get<ComboBox>("comboBoxToolSN").Text = "T9";
				run.Get<ComboBox>("comboBoxRadioSN").Text = "S9";
				run.Get<ComboBox>("comboBoxCaliType").SelectedIndex = (int)CaliType.Verify;
				// With no T9&S9 file, choosing Verify is expected to raise exactly one box with
				// this text and put the type back to Calibrate.
				run.Pump(() => run.Boxes.Count > 0, 3);
				Assert.Equal(new[] { "做刻度检查前，请先做主刻度." }, run.Boxes);
				Assert.Equal((int)CaliType.Calibrate, run.Get<ComboBox>("comboBoxCaliType").SelectedIndex);
			}
		}

		static void Input(DialogRun run, params string[] peaksAndBackground)
		{
			run.Get<ComboBox>("comboBoxCaliType").SelectedIndex = (int)CaliType.Input;
			run.Click("buttonInput");
			string[] fields = { "textBoxM00", "textBoxM01", "textBoxM02", "textBoxM03", "textBoxM20", "textBoxM21", "textBoxM22", "textBoxM23", "textBoxM24" };
			for (int i = 0; i < fields.Length; i++) run.Get<TextBox>(fields[i]).Text = peaksAndBackground[i];
			// Every box still empty in the two groups gets 1, so no empty standard stops the OK.
			// This is where Sect[5].STD[0] = 1 comes from.
			foreach (TextBox box in run.Get<GroupBox>("groupBox5").Controls.OfType<TextBox>().Concat(run.Get<GroupBox>("groupBox3").Controls.OfType<TextBox>()))
				if (box.Text == "") box.Text = "1";
			run.Click("buttonInputOK");
		}

		[Fact]
		public void ManualInputComputesTheCoefficients()
		{
			using (var run = new DialogRun(DialogRun.Spectrum(c => 10, 0)))
			{
				Input(run, "23", "230", "23", "230", "50", "60", "70", "80", "90");
				CaliData cali = Cali(run);
				// Peaks 23 and 230 give K = 600 / 207 ≈ 2.8986. The five background fields are
				// expected in BKG[0] to BKG[4] as typed.
				Assert.Equal((float)(600.0 / 207), cali.Coef[0].Spm_K[0]);
				Assert.Equal(new[] { 50f, 60f, 70f, 80f, 90f }, cali.Coef[0].BKG.Take(5));
				Assert.Equal(1f, cali.Sect[5].STD[0]);
				Assert.True(run.Get<Button>("buttonInput").Visible);
				Assert.Empty(run.Boxes);

				// An empty standard is shown and leaves the dialog in input, its fields open.
				run.Click("buttonInput");
				run.Get<TextBox>("StdMG_DEN").Text = "";
				run.Click("buttonInputOK");
				Assert.Single(run.Boxes);
				Assert.True(run.Get<Button>("buttonInputOK").Visible);
				Assert.False(run.Get<TextBox>("StdMG_DEN").ReadOnly);
			}
		}

		[Fact]
		public void EqualPeaksFallBackToTheFixedKAndB()
		{
			using (var run = new DialogRun(DialogRun.Spectrum(c => 10, 0)))
			{
				Input(run, "30", "30", "30", "30", "0", "0", "0", "1", "0");
				// Both peaks are 30, so 600 / (peak2 - peak1) has no value. The expected K,
				// 2.8985507, is 600 / 207 as a float, with B = 60 - 23K: what peaks 23 and 230
				// would give.
				Assert.Equal(2.8985507f, Cali(run).Coef[0].Spm_K[1]);
				Assert.Equal((float)(60.0 - 23.0 * 2.8985507f), Cali(run).Coef[0].Spm_B[1]);
			}
		}
	}
}
