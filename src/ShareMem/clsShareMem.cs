/*
 * Declares Win32 flag enums and fixed-layout structures that are marshalled to and from a shared
 * memory block. Pack = 1 removes padding, and every array and string has a fixed SizeConst, so
 * each structure has a known byte size and fixed field offsets. COMM_BUF nests CALI_S, which holds
 * CALI_ITEM entries, and it also embeds DiskRecord by value.
 */
using System;
using System.Runtime.InteropServices;

namespace ShareMem
{


	#region Enums

	/// <summary>
	/// The values match the Win32 PAGE_ protection constants used when creating a file mapping.
	/// </summary>
	public enum ProtectionTypes
	{
		PageReadOnly = 0x02,
		PageReadWrite = 0x04,
		PageWriteCopy = 0x08
	}

	/// <summary>
	/// The values match the Win32 FILE_MAP_ access flags; Full is the all-access value.
	/// </summary>
	public enum AccessTypes
	{
		Copy = 0x0001,
		Write = 0x0002,
		Read = 0x0004,
		Full = 0xf001f
	}

	/// <summary>
	/// The values match the Win32 SEC_ section attributes, which are ORed with a protection value.
	/// </summary>
	public enum SectionTypes
	{
		SecImage = 0x1000000,
		SecReserve = 0x4000000,
		SecCommit = 0x8000000,
		SecNoCache = 0x10000000
	}

	#endregion

	#region Structures

    
        /// <summary>
        /// Size with the default ANSI char set: 3 ints (12 bytes) + 256 shorts (512 bytes) + a
        /// 256-byte string = 780 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CALI_ITEM
        {
            public int CaliNo;
            public int ToolIndex;
            public int CurveNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)256)]
            public short[] CurveIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)256)]
            public string CaliDllName;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CALI_S
        {
            public int CaliNum;
            /// <summary>
            /// By default, bool marshals as a 4-byte Win32 BOOL, not a single byte.
            /// </summary>
            public bool CurCaliDone;
            public byte CurCaliLowHighLog;
            public int CurCaliIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)256)]
            public string CurCaliWndName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)256)]
            public string CurCaliToolNum;
            /// <summary>
            /// Although private, this field is still marshalled, which keeps the offsets of
            /// Operator and Item in place.
            /// </summary>
            int CurCaliType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)256)]
            public string Operator;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)32)]
            public CALI_ITEM[] Item;

        }

        [StructLayout( LayoutKind.Sequential, Pack = 1)]
        public struct POS_BUF
        {   
            public uint WritePtr;
            public uint ReadPtr;
            public uint count;
        };

        [StructLayout( LayoutKind.Sequential, Pack = 1)]
        public struct COMM_BUF
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)256)]
            public byte[] param1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)256)]
            public byte[] param2;
            public CALI_S CalMsg;
            public DiskRecord BufferRecord;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)256)]
            public byte[] NoUse;
        };

        [StructLayout( LayoutKind.Sequential, Pack = 1)]
        public struct DiskRecord
        {
            public UInt16 ProjRecordL;
            public UInt16 OrigRecordL;
            public UInt16 BufferCountMax;
            public UInt16 BufferCount;
            public UInt16 WriteCountMax;
            public UInt16 WriteCount;
            public UInt32  TotalRecord;
            public UInt32  OrigBufferMax;
            public UInt32 ProjBufferMax;
            public UInt32 OrigDiskPtr;
            public UInt32 ProjDiskPtr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)256)]
            public UInt16[] RealOrigPtr; //  指向 Orig 开头位置的数组，要求 MAX 为 256
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)10)]
	        public Int16[] Depth_Orig_Ptr;
	        public Int16   Tense_Orig_Ptr;
            /// <summary>
            /// Though private, this field still reserves 256 trailing bytes in the marshalled
            /// layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)256)]
            byte[] nouse;
        }



        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ORIG_BUF
        {
            /// <summary>
            /// Marshalling copies the whole 6,640,000-byte array, so each transfer of this
            /// structure moves about 6.6 MB.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)6640000)]
            public byte[] data;
        }



    #endregion


}
