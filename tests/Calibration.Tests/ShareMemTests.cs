/*
 * Tests of SharedMemory and SharedMemoryEx. One object creates a named area and a second opens it
 * by name, as host and dialog do. The tests check what each side sees, the size limits, growth
 * while unshared, a reader in another process, and a COMM_BUF carried across. Each test takes a
 * fresh name from NewName so that areas of different tests do not clash.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ShareMem;
using Xunit;

namespace Calibration.Tests
{
	public class ShareMemTests
	{
		static string NewName()
		{
			return "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
		}

		[Fact]
		public void SecondAreaReadsWhatTheFirstWrote()
		{
			string name = NewName();
			using (var writer = new SharedMemory(64, name))
			using (var reader = new SharedMemory())
			{
				writer.CopyFrom(new byte[] { 1, 2, 3 });
				reader.Open(64, name);
				byte[] bytes = reader.CopyToBytes();
				// Only three bytes were written, yet the reader gets all 64 with the rest zero. A
				// 65-byte write is refused.
				Assert.Equal(64, bytes.Length);
				Assert.Equal(new byte[] { 1, 2, 3, 0 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
				Assert.Equal(new byte[] { 2, 3 }, reader.CopyToBytes(1, 2));
				Assert.Throws<ApplicationException>(() => writer.CopyFrom(new byte[65]));

				writer.CopyFrom(" Operator\0A ");
				// The string is expected back without its spaces and NUL: " Operator\0A " reads as
				// "OperatorA".
				Assert.Equal("OperatorA", reader.CopyToString());

				writer.Clear();
				Assert.All(reader.CopyToBytes(), b => Assert.Equal(0, b));
			}
		}

		[Fact]
		public void OpenOfMissingNameThrows()
		{
			Assert.Throws<ApplicationException>(() => new SharedMemory().Open(64, NewName()));
		}

		[Fact]
		public void ReaderTakesTheAnnouncedSizeAfterGrowth()
		{
			string name = NewName();
			using (var creator = new SharedMemoryEx(100, name))
			{
				// With no reader open, this 5000-byte write grows the 100-byte area.
				creator.CopyFrom(new byte[5000]);
				using (var reader = new SharedMemoryEx())
				{
					reader.Open(name, AccessTypes.Full);
					Assert.Equal(5000, reader.Size);
					Assert.Throws<ApplicationException>(() => reader.CopyFrom(new byte[5001]));

					// While a reader holds the area it cannot grow: the write fails, and both sides
					// keep the 5000 bytes they share.
					Assert.Throws<ApplicationException>(() => creator.CopyFrom(new byte[6000]));
					Assert.Equal(5000, reader.Size);
					creator.CopyFrom("Kept");
					Assert.Equal("Kept", reader.CopyToString());
				}
			}
		}

		[Fact]
		public void AreaOutlivesReadersInOtherProcesses()
		{
			string name = NewName();
			using (var creator = new SharedMemoryEx(100, name))
			{
				creator.CopyFrom("UseArea");
				for (int run = 0; run < 2; run++)
				{
					// A separate process, ShareMemReader.exe under mono, opens the area and prints
					// its size and text. Running it twice checks that the area survives the first
					// reader's exit while the creator still holds it.
					var start = new ProcessStartInfo("mono", "ShareMemReader.exe " + name)
					{
						WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
						UseShellExecute = false,
						RedirectStandardOutput = true,
					};
					using (Process reader = Process.Start(start))
					{
						string output = reader.StandardOutput.ReadToEnd();
						reader.WaitForExit();
						Assert.Equal("100\nUseArea\n", output);
					}
				}
			}
		}

		[Fact]
		public void CommBufRoundTripsThroughTwoAreas()
		{
			string name = NewName();
			using (var writer = new SharedMemoryEx(Marshal.SizeOf(typeof(COMM_BUF)), name))
			using (var reader = new SharedMemoryEx())
			{
				var comm = (COMM_BUF)Marshal.PtrToStructure(new IntPtr(writer.Address), typeof(COMM_BUF));
				comm.CalMsg.CurCaliIndex = 3;
				// A non-ASCII operator name checks the string marshalling through the area.
				comm.CalMsg.Operator = "张三";
				comm.CalMsg.Item[3].CurveNum = 1;
				comm.CalMsg.Item[3].CurveIndex[0] = 7;
				comm.BufferRecord.OrigRecordL = 664;
				comm.BufferRecord.RealOrigPtr[2] = 512;
				Marshal.StructureToPtr(comm, new IntPtr(writer.Address), false);
				reader.Open(name);
				var back = (COMM_BUF)Marshal.PtrToStructure(new IntPtr(reader.Address), typeof(COMM_BUF));
				// COMM_BUF is expected to marshal to 27335 bytes, the size both sides must agree
				// on.
				Assert.Equal(27335, Marshal.SizeOf(comm));
				Assert.Equal(3, back.CalMsg.CurCaliIndex);
				Assert.Equal("张三", back.CalMsg.Operator);
				Assert.Equal(1, back.CalMsg.Item[3].CurveNum);
				Assert.Equal(7, back.CalMsg.Item[3].CurveIndex[0]);
				Assert.Equal(664, back.BufferRecord.OrigRecordL);
				Assert.Equal(512, back.BufferRecord.RealOrigPtr[2]);
			}
		}
	}
}
