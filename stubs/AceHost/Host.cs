// Stand-in for the logging host program: it does the host's part and no more. It creates the
// acquisition object and the acquisition's shared areas, feeds one record every 500 ms from a
// spectrum file, and creates and shows the calibration dialog. Where the host would store the
// saved coefficients, it prints them to standard output.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Calibration;
using ShareMem;

namespace AceHost
{
	public class Host : IDisposable
	{
		const int RecordLength = 664;
		const int Records = 10000;
		const int SpectrumOrigin = 0;	// index into RealOrigPtr
		const int SftOrigin = 1;
		const int CurveNumber = 1;		// the CURVE row of the density spectrum

		public readonly DispForm Dialog;
		public readonly DataSet DS;
		readonly string spectrumFile;
		readonly SharedMemoryEx CommMem = new SharedMemoryEx();
		readonly SharedMemoryEx PosMem = new SharedMemoryEx();
		readonly SharedMemoryEx OrigMem = new SharedMemoryEx();
		readonly Timer feed = new Timer();
		POS_BUF PosBuf;

		public Host(string spectrumFile)
		{
			this.spectrumFile = spectrumFile;
			// The same file that the dialog's AceControl loads, so that its reflection fits this object.
			object aceControl = Assembly.LoadFrom("D:/Ace/Bin/LogBin/AceSample.dll").CreateInstance("AceSample.AceControl");
			DS = (DataSet)aceControl.GetType().GetProperty("DS").GetValue(aceControl, null);
			DS.Tables["ORIGIN"].Rows.Add("DENSPM", SpectrumOrigin);
			DS.Tables["ORIGIN"].Rows.Add("DENSFT", SftOrigin);
			DS.Tables["CURVE"].Rows.Add("", "");
			DS.Tables["CURVE"].Rows.Add("DENSPM", "DENSFT");

			CommMem.Create(Marshal.SizeOf(typeof(COMM_BUF)), "CommBuffer");
			COMM_BUF CommBuf = (COMM_BUF)Marshal.PtrToStructure(new IntPtr(CommMem.Address), typeof(COMM_BUF));
			CommBuf.CalMsg.CurCaliIndex = 0;
			CommBuf.CalMsg.Operator = Environment.UserName;
			CommBuf.CalMsg.Item[0].CurveNum = 1;
			CommBuf.CalMsg.Item[0].CurveIndex[0] = CurveNumber;
			CommBuf.BufferRecord.OrigRecordL = RecordLength;
			CommBuf.BufferRecord.OrigBufferMax = RecordLength * Records;
			CommBuf.BufferRecord.RealOrigPtr[SpectrumOrigin] = 0;
			CommBuf.BufferRecord.RealOrigPtr[SftOrigin] = 256 * sizeof(short);
			Marshal.StructureToPtr(CommBuf, new IntPtr(CommMem.Address), false);
			PosMem.Create(Marshal.SizeOf(typeof(POS_BUF)), "PosBuffer");
			OrigMem.Create(RecordLength * Records, "OrigBuffer");

			WriteRecord();
			feed.Interval = 500;
			feed.Tick += delegate { WriteRecord(); };
			feed.Start();

			Dialog = new DispForm(aceControl);
			Dialog.SaveCaliData += delegate
			{
				DataRow curve = DS.Tables["CURVE"].Rows[CurveNumber];
				for (int i = 1; i <= 18; i++)
					Console.Write("COEF{0}={1}{2}", i, curve["COEF" + i], i < 18 ? " " : Environment.NewLine);
			};
		}

		/// <summary>
		/// One record at WritePtr, then WritePtr moves on around the ring. The spectrum file is read
		/// again each time: 256 channel values (channel 0 counts ticks of 0.000223 s), then the SFT value.
		/// </summary>
		void WriteRecord()
		{
			string[] values = File.ReadAllText(spectrumFile).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			short[] spectrum = new short[256];
			for (int i = 0; i < 256; i++)
				spectrum[i] = unchecked((short)(ushort)double.Parse(values[i], CultureInfo.InvariantCulture));
			float[] sft = { float.Parse(values[256], CultureInfo.InvariantCulture) };
			int record = OrigMem.Address + (int)PosBuf.WritePtr;
			Marshal.Copy(spectrum, 0, new IntPtr(record), 256);
			Marshal.Copy(sft, 0, new IntPtr(record + 256 * sizeof(short)), 1);
			PosBuf.WritePtr = (PosBuf.WritePtr + RecordLength) % (RecordLength * Records);
			PosBuf.count++;
			Marshal.StructureToPtr(PosBuf, new IntPtr(PosMem.Address), false);
		}

		public void Dispose()
		{
			feed.Stop();
			Dialog.Dispose();
			OrigMem.Dispose();
			PosMem.Dispose();
			CommMem.Dispose();
		}

		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: AceHost.exe SPECTRUM_FILE (run from the folder that holds D:/Ace/)");
				return;
			}
			using (Host host = new Host(Path.GetFullPath(args[0])))
				Application.Run(host.Dialog);
		}
	}
}
