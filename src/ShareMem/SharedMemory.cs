/*
 * Wraps a named Win32 file mapping backed by the paging file, so that processes can share a block
 * of memory by name. One process calls Create to make the mapping and map a view of it, and others
 * call Open with the same name. Each instance keeps the mapping handle and view address in fields
 * that Close releases and resets. Create and Open both call Close first, so an instance holds at
 * most one view at a time. CopyFrom zero-fills the whole view before writing, so every read sees
 * only the latest write.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;


namespace ShareMem
{
    public class SharedMemory
        : IDisposable
    {
        /// <summary>
        /// Passed as the file handle to CreateFileMapping so the mapping is backed by the paging
        /// file; also kept in hMap to mark that no handle is open.
        /// </summary>
        protected const int INVALID_HANDLE_VALUE = -1;
        /// <summary>
        /// Byte count requested by the last Create or Open; Clear and the whole-area reads use it
        /// as the view's extent.
        /// </summary>
        protected int size;
        protected int length;//写入数据量
        protected string name;
        /// <summary>
        /// Mapping handle; INVALID_HANDLE_VALUE or 0 both mean there is nothing for Close to
        /// release.
        /// </summary>
        protected int hMap = INVALID_HANDLE_VALUE;
        /// <summary>
        /// Base address of the mapped view, 0 while nothing is mapped.
        /// </summary>
        protected int lpAddr = 0;
        #region 引用win32对应函数
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern int CreateFileMapping(int hFile, int lpSecurityAttributes, int flProtect, int dwMaximumSizeHigh, int dwMaximumSizeLow, [MarshalAs(UnmanagedType.LPTStr)] string lpName);
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern int OpenFileMapping(int dwDesiredAccess, bool bInheritHandle, [MarshalAs(UnmanagedType.LPTStr)] string lpName);
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern bool UnmapViewOfFile(int lpBaseAddress);
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern void CloseHandle(int Handle);
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern int MapViewOfFile(int hFileMappingObject, int dwDesiredAccess, int dwFileOffsetHigh, int dwFileOffsetLow, int dwNumberOfBytesToMap);
        #endregion
        #region 构造函数
        public SharedMemory()
        {
        }
        public SharedMemory(int Size, string Name)
            : this(Size, Name, ProtectionTypes.PageReadWrite, SectionTypes.SecCommit, AccessTypes.Full)
        {
        }
        /// <summary>
        /// Calls the virtual Create, so a derived class's override runs during construction.
        /// </summary>
        public SharedMemory(int Size, string Name, ProtectionTypes Protection, SectionTypes Section, AccessTypes Access)
        {
            Create(Size, Name, Protection, Section, Access);
        }
        #endregion
        #region 属性
        public string Name
        {
            get { return name; }
        }
        public int MapHandle
        {
            get { return hMap; }
        }
        public int Address
        {
            get { return lpAddr; }
        }
        public virtual int Size
        {
            get { return size; }
        }
        public int Length
        {
            get { return length; }
        }
        #endregion
        #region 公共的方法
        public virtual void Create(int Size, string Name)
        {
            Create(Size, Name, ProtectionTypes.PageReadWrite, SectionTypes.SecCommit, AccessTypes.Full);
        }
        public virtual void Create(int Size, string Name, int lpSecurityAttributes)
        {
            Create(Size, Name, lpSecurityAttributes, ProtectionTypes.PageReadWrite, SectionTypes.SecCommit, AccessTypes.Full);
        }
        public virtual void Create(int Size, string Name, ProtectionTypes Protection, SectionTypes Section, AccessTypes Access)
        {
            Create(Size, Name, 0, Protection, Section, Access);
        }
        /// <summary>
        /// Closes any earlier view first, then creates the mapping with Protection and Section
        /// combined by bitwise OR, and maps Size bytes from offset 0. If the view cannot be mapped,
        /// Close releases the new handle before the exception is thrown. A failed CreateFileMapping
        /// leaves hMap at 0, which Close skips.
        /// </summary>
        public virtual void Create(int Size,string Name,int lpSecurityAttributes,ProtectionTypes Protection,SectionTypes Section,AccessTypes Access)
        {
            Close();
            this.size = Size;
            this.name = Name;
            // The high size word is 0, so Size alone gives the length; a security value of 0
            // passes a null pointer and takes the default security.
            hMap = CreateFileMapping(INVALID_HANDLE_VALUE, lpSecurityAttributes, (int)Protection | (int)Section, 0, Size, Name);
            if (hMap == 0)
            {
                throw new ApplicationException(@"Can't Create MappingFile " + Name);
            }
            lpAddr = MapViewOfFile(hMap, (int)Access, 0, 0, Size);
            if (lpAddr == 0)
            {
                Close();
                throw new ApplicationException(@"Can't Map MappingFile " + Name);
            }
        }

        /// <summary>
        /// 使用字节00填充
        /// </summary>
        public virtual void Clear()
        {
            byte[] BytesClear=new byte[this.size];
            // Writes size zero bytes over the view, which CopyToString later strips as \0
            // characters.
            Marshal.Copy(BytesClear,0,new IntPtr(this.Address),this.size);
        }
        #endregion
        #region 共享内存打开
        public virtual void Open(int Size, string Name)
        {
            Open(Size, Name, 0, AccessTypes.Read);
        }
        public virtual void Open(int Size, string Name, AccessTypes Access)
        {
            Open(Size, Name, 0, Access);
        }
        public virtual void Open(int Size, string Name, int Offset)
        {
            Open(Size, Name, Offset, AccessTypes.Read);
        }
        /// <summary>
        /// Opens an existing mapping by name instead of making one, so it throws unless some
        /// process still holds that mapping. The same Access value is used for both the handle and
        /// the view.
        /// </summary>
        public virtual void Open(int Size, string Name, int Offset, AccessTypes Access)
        {
            Close();
            this.name = Name;
            this.size = Size;
            hMap = OpenFileMapping((int)Access, false, Name);
            if (hMap == 0)
            {
                throw new ApplicationException(@"Can't Open MappingFile " + Name);
            }
            // With Size 0 the view runs from Offset to the end of the mapping, while size stays 0.
            lpAddr = MapViewOfFile(hMap, (int)Access, 0, Offset, Size);
            if (lpAddr == 0)
            {
                Close();
                throw new ApplicationException(@"Can't Map MappingFile " + Name);
            }
        }

        #endregion

        #region 共享内存的读写函数
        /// <summary>
        /// Rejects a write longer than size, records length for Length, and clears first. For
        /// example, a 4-byte write after a 10-byte write leaves bytes 4 to 9 at 0.
        /// </summary>
        public virtual void CopyFrom(byte[] source, int startIndex, int length)
        {
            if (length > this.size)
            {
                throw new ApplicationException("Can't Write so many bytes. Writalbe size " + this.size + " .Want write size " + length);
            }
            this.length = length;
            Clear();
            Marshal.Copy(source, startIndex, new IntPtr(this.Address), length);
        }
        public virtual void CopyFrom(byte[] source)
        {
            CopyFrom(source, 0, source.Length);
        }
        public virtual void CopyFrom(string source)
        {
            byte[] b = Encoding.Unicode.GetBytes(source);
            CopyFrom( b, 0, b.Length);
        }

        public virtual void CopyTo(byte[] destination, int startIndex, int length)
        {
            // Always reads from the start of the view; startIndex is the position in destination.
            Marshal.Copy(new IntPtr(this.Address), destination, startIndex, length);
        }
        public virtual byte[] CopyToBytes()
        {

            // Goes through the virtual Size property, so an override can refresh the size first.
            byte[] b = new byte[Size];
            CopyTo(b, 0, Size);
            return b;
        }
        public virtual byte[] CopyToBytes(int startIndex ,int length)
        {
            byte[] b = new byte[length];
            // Here startIndex is an offset into the shared area: the whole area is copied and then
            // sliced, so startIndex plus length must fit within Size or Array.Copy throws.
            Array.Copy(CopyToBytes(), startIndex, b, 0, length);
            return b;
        }
        public virtual string CopyToString()
        {
            // Removing every \0 drops the padding left by Clear, along with any \0 inside the
            // text. An all-zero area gives an empty string.
            return Encoding.Unicode.GetString(CopyToBytes()).Replace("\0", "").Trim();
        }
        public virtual string CopyToString(int startIndex, int length)
        {
            return Encoding.Unicode.GetString( CopyToBytes(startIndex,length) ).Replace("\0", "").Trim();
        }
        #endregion
        #region 共享内存的关闭 与 释放
        public virtual void Close()
        {
            // Unmaps before closing the handle and resets both fields, so repeated calls do
            // nothing.
            if (lpAddr != 0)
            {
                UnmapViewOfFile(lpAddr);
                lpAddr = 0;
            }
            if ((hMap != 0) && (hMap != INVALID_HANDLE_VALUE))
            {
                CloseHandle(hMap);
                hMap = INVALID_HANDLE_VALUE;
            }
        }
        public virtual void Dispose()
        {
            Close();
        }
        #endregion
        #region 内部的SECURITY_ATTRIBUTES
        struct SECURITY_ATTRIBUTES
        {
            private int nLength;
            private int lpSecurityDescriptor;
            private bool bInheritHandle;
        }
        #endregion
    }

}
