using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Calibration.Tests
{
	public class JobTests
	{
		[Fact]
		public void CheckTypeWithoutMasterFileWarnsAndReturnsToCalibrate()
		{
			using (var run = new DialogRun(DialogRun.Spectrum(c => 10, 0)))
			{
				run.Get<ComboBox>("comboBoxToolSN").Text = "T9";
				run.Get<ComboBox>("comboBoxRadioSN").Text = "S9";
				run.Get<ComboBox>("comboBoxCaliType").SelectedIndex = (int)CaliType.Verify;
				run.Pump(() => run.Boxes.Count > 0, 3);
				Assert.Equal(new[] { "做刻度检查前，请先做主刻度." }, run.Boxes);
				Assert.Equal((int)CaliType.Calibrate, run.Get<ComboBox>("comboBoxCaliType").SelectedIndex);
			}
		}
	}
}
