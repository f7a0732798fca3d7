using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AceHost;
using Calibration;

namespace Calibration.Tests
{
	/// <summary>
	/// Runs the dialog as the host stand-in creates it, from a folder laid out as D:/Ace/, pumps
	/// its messages, and answers a message box at once, keeping its text, so no test waits on one.
	/// </summary>
	public sealed class DialogRun : IDisposable
	{
		public const string CaliDir = "D:/Ace/Cali/DENSPM100KII/";
		public readonly List<string> Boxes = new List<string>();
		public DialogResult Answer = DialogResult.Yes;
		public readonly Host Host;
		readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer();

		static DialogRun()
		{
			string bin = Path.GetDirectoryName(typeof(DialogRun).Assembly.Location);
			string root = Path.Combine(Path.GetTempPath(), "cali-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "D:/Ace/Bin/LogBin"));
			Directory.CreateDirectory(Path.Combine(root, "D:/Ace/Bin/CaliDll"));
			File.Copy(Path.Combine(bin, "AceSample.dll"), Path.Combine(root, "D:/Ace/Bin/LogBin/AceSample.dll"));
			File.Copy(Path.Combine(bin, "CaliReport.dll"), Path.Combine(root, "D:/Ace/Bin/CaliDll/CaliReport.dll"));
			Environment.CurrentDirectory = root;
		}

		/// <summary>
		/// A spectrum file's text: channel 0 the ticks of 0.5 s, then each channel's counts, then SFT.
		/// </summary>
		public static string Spectrum(Func<int, int> channel, float sft)
		{
			return "2242 " + string.Join(" ", Enumerable.Range(1, 255).Select(channel)) + " " + sft;
		}

		/// <summary>
		/// A calibration file named Tool&amp;Source.cali in a folder of its own, with the values set
		/// saved as a calibration.
		/// </summary>
		internal static string CaliFile(string name, Action<CaliData> set)
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name + ".cali");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			var cali = new CaliData();
			set(cali);
			cali.NewFile(file);
			cali.OpenConnect(file);
			cali.CreateTable();
			cali.SaveTable(CaliType.Calibrate);
			cali.CloseConnect();
			return file;
		}

		internal static CaliData Load(string file, CaliType type)
		{
			var cali = new CaliData();
			cali.OpenConnect(file);
			cali.LoadTable(type);
			cali.CloseConnect();
			return cali;
		}

		public DialogRun(string spectrum, params string[] caliFiles)
		{
			if (Directory.Exists("D:/Ace/Cali")) Directory.Delete("D:/Ace/Cali", true);
			Directory.CreateDirectory(CaliDir);
			foreach (string file in caliFiles) File.Copy(file, CaliDir + Path.GetFileName(file));
			SetSpectrum(spectrum);
			answerer.Interval = 100;
			answerer.Tick += AnswerBoxes;
			answerer.Start();
			Host = new Host(Path.GetFullPath("spectrum.txt"));
			Dialog.Show();
		}

		public DispForm Dialog
		{
			get { return Host.Dialog; }
		}

		public void SetSpectrum(string spectrum)
		{
			File.WriteAllText("spectrum.txt", spectrum);
		}

		public T Get<T>(string name) where T : Control
		{
			return (T)Dialog.Controls.Find(name, true)[0];
		}

		public string Text(string name)
		{
			return Get<Control>(name).Text;
		}

		public void Click(string name)
		{
			Get<Button>(name).PerformClick();
		}

		public object Field(string name)
		{
			return typeof(DispForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dialog);
		}

		/// <summary>
		/// Pumps messages until the condition holds or the seconds run out; returns the condition.
		/// </summary>
		public bool Pump(Func<bool> until, double seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!until() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return until();
		}

		void AnswerBoxes(object sender, EventArgs e)
		{
			foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is DispForm)).ToList())
			{
				FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Boxes.Add(text != null ? (string)text.GetValue(box) : box.Text);
				box.DialogResult = Answer;
			}
		}

		public void Dispose()
		{
			Dialog.Close();
			Host.Dispose();
			answerer.Stop();
		}
	}
}
