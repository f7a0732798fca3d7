/*
 * Extends the shared area so that the creating process can grow it and readers follow the new
 * size. Alongside the data area it keeps a 512-byte message area, where the creator writes a text
 * notice of the current size. Writes pass through CheckFrom, which recreates the data area larger
 * when the creator writes more than fits. Reads and the Size property pass through CheckTo, which
 * makes a reader reopen the data area when the notice names a larger size than the one mapped. The
 * creator flag, set by Create and cleared by Open, decides which side an instance plays.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ShareMem
{
    public class SharedMemoryEx
        :SharedMemory
    {
        const int msgmemsize = 512;
        const string CHANGESIZE = "ChangeSize";
        const char SpliteChar = ':';
        /// <summary>
        /// True after Create and false after Open. Only the creator may grow the area, and it skips
        /// size notices.
        /// </summary>
        bool creator = false;
        SharedMemory msgmem;//消息共享内存
        string msgmemname;//消息共享内存名称
        /// <summary>
        /// Settings from the last Create or Open, kept so that a resize or reopen can repeat them
        /// with only the size changed.
        /// </summary>
        int curlpSecuAttrs;
        ProtectionTypes curProtection;
        SectionTypes curSection;
        AccessTypes curAccess;
        int curOffset;

        /// <summary>
        /// In a reader, Size first picks up any larger announced size, so the value returned is
        /// already refreshed.
        /// </summary>
        public override int Size
        {
            get
            {
                CheckTo();
                return base.Size;
            }
        }
        private void CheckFrom(int length)
        {
            // A reader mapped at 100 bytes whose notice says 200 may write 150 bytes, because Size
            // reopens at 200 before this comparison. Without a larger notice the reader throws.
            if (length > Size)
            {
                if (!creator)
                {
                    throw new ApplicationException("Can't Write so many bytes. Writalbe size " + Size + " .Want write size "+length);
                }
                // Create closes this process's handle, and the named object only grows if no reader
                // still holds the old one open; otherwise the existing smaller object is reopened and
                // the larger view fails. The old size is then mapped again, and the notice is sent
                // only once the larger area exists.
                int oldSize = base.Size;
                try
                {
                    Create(length, Name, curlpSecuAttrs, curProtection, curSection, curAccess);
                }
                catch (ApplicationException)
                {
                    Create(oldSize, Name, curlpSecuAttrs, curProtection, curSection, curAccess);
                    throw;
                }
                SendChangeMsg(length);
            }
        }
        private void SendChangeMsg(int length)
        {
            // The notice looks like ChangeSize:1024, about 30 bytes in UTF-16, which fits in 512;
            // CopyFrom clears the earlier notice.
            msgmem.CopyFrom(CHANGESIZE + SpliteChar + length);
        }
        private void ReceiveChangeMsg(out int length)
        {
            length = ReceiveChangeMsg();
        }
        private int ReceiveChangeMsg()
        {
            // Text that is not exactly a name plus a non-negative number, such as an empty area,
            // yields 0, which leaves a mapped area of any non-negative size as it is.
            string str = msgmem.CopyToString();
            string[] items = str.Split(SpliteChar);
            if (items.Length != 2 || items[0] != CHANGESIZE)
            {
                return 0;
            }
            int length;
            if (!int.TryParse(items[1], out length) || length < 0)
            {
                return 0;
            }
            return length;
        }
        public SharedMemoryEx()
        {
        }
        public SharedMemoryEx(int Size, string Name)
            : this(Size, Name, ProtectionTypes.PageReadWrite, SectionTypes.SecCommit, AccessTypes.Full)
        {
        }
        public SharedMemoryEx(int Size, string Name,ProtectionTypes Protection,SectionTypes Section,AccessTypes Access)
            : base(Size, Name, Protection, Section, Access)
        {
        }
        private void CheckTo()
        {
            if (creator)
            {
                return;
            }
            int size=ReceiveChangeMsg();
            if (this.size < size)
            {
                // Reuses the offset and access of the last Open. Open leaves the message area
                // open, so only the data view is replaced.
                Open(size, Name, curOffset, curAccess);
            }
        }
        public override void Dispose()
        {
            if (msgmem != null)
            {
                msgmem.Dispose();
            }
            base.Dispose();
        }
        #region 共享内存打开
        /// <summary>
        /// Opens the message area with full access, and only once; later calls reuse it, which lets
        /// CheckTo reopen the data area without touching the message area.
        /// </summary>
        public override void Open(int Size, string Name, int Offset, AccessTypes Access)
        {
            creator = false;
            if (msgmem == null)
            {
                msgmem = new SharedMemory();
                if (msgmemname == null) msgmemname = GetMsgMemName(Name);
                msgmem.Open(msgmemsize, msgmemname, 0, AccessTypes.Full);
            }
            this.curOffset = Offset;
            this.curAccess = Access;
            base.Open(Size, Name, Offset, Access);
        }
        public virtual void Open(string Name)
        {
            Open(Name, 0, AccessTypes.Read);
        }
        public virtual void Open(string Name, AccessTypes Access)
        {
            Open(Name, 0, Access);
        }
        public virtual void Open(string Name, int Offset)
        {
            Open(Name, Offset, AccessTypes.Read);
        }
        public virtual void Open(string Name, int Offset, AccessTypes Access)
        {
            Open(Name, Offset, Access, msgmemname);
        }
        public virtual void Open(string Name, string MsgMemName)
        {
            Open(Name, 0, AccessTypes.Read, MsgMemName);
        }
        public virtual void Open(string Name, AccessTypes Access, string MsgMemName)
        {
            Open(Name, 0, Access, MsgMemName);
        }
        public virtual void Open(string Name, int Offset, string MsgMemName)
        {
            Open(Name, Offset, AccessTypes.Read, MsgMemName);
        }
        public virtual void Open(string Name, int Offset, AccessTypes Access,string MsgMemName)
        {
            // Size 0 maps to the end of the existing mapping and leaves size at 0, so the first
            // CheckTo reopens at the announced size. For example, a reader opening a 1024-byte
            // area whose notice says ChangeSize:1024 goes from 0 to 1024.
            Open(0, Name, Offset, Access, MsgMemName);
        }
        public virtual void Open(int Size, string Name, int Offset, AccessTypes Access,string MsgMemName)
        {
            // A null MsgMemName leaves the companion name to be derived from Name.
            this.msgmemname = MsgMemName;
            Open(Size, Name, Offset, Access);
        }
        #endregion
        /// <summary>
        /// The base constructor calls this override, so an instance built with a size becomes the
        /// creator. The message area is created and the first notice sent only on the first call.
        /// Later calls, such as a resize from CheckFrom, reuse the area and leave the notice to the
        /// caller.
        /// </summary>
        public override void Create(int Size, string Name, int lpSecurityAttributes, ProtectionTypes Protection, SectionTypes Section, AccessTypes Access)
        {
            creator = true;
            if (msgmem == null)
            {
                msgmem = new SharedMemory();
                // A name given to the seven-argument Create is kept; otherwise it is derived.
                if (msgmemname == null) msgmemname = GetMsgMemName(Name);
                msgmem.Create(msgmemsize, msgmemname, ProtectionTypes.PageReadWrite, SectionTypes.SecCommit, AccessTypes.Full);
                SendChangeMsg(Size);
            }
            this.curlpSecuAttrs = lpSecurityAttributes;
            this.curProtection = Protection;
            this.curSection = Section;
            this.curAccess = Access;
            base.Create(Size, Name, lpSecurityAttributes, Protection, Section, Access);
        }
        public void Create(int Size, string Name, int lpSecurityAttributes, ProtectionTypes Protection, SectionTypes Section, AccessTypes Access,string MsgMemName)
        {
            this.msgmemname = MsgMemName;
            Create(Size, Name, lpSecurityAttributes, Protection, Section, Access);
        }

        #region 共享内存的读写函数
        public override void CopyFrom(byte[] source, int startIndex, int length)
        {
            CheckFrom(length);
            base.CopyFrom(source, startIndex, length);
        }
        public override void CopyTo(byte[] destination, int startIndex, int length)
        {
            CheckTo();
            base.CopyTo(destination, startIndex, length);
        }
        #endregion
        private static string GetMsgMemName(string Name)
        {
            // Appends the decimal values of the first five UTF-16 bytes of Name, padded with
            // zeros. For Name ab the bytes are 97, 0, 98, 0, 0, giving ab9709800, so creator and
            // reader derive the same name from the same Name.
            byte[] YSE=new byte[5];
            byte[] source=Encoding.Unicode.GetBytes(Name);
            Array.Copy(source, 0, YSE, 0, source.Length < YSE.Length ? source.Length : YSE.Length);
            for (int i = 0; i < YSE.Length;i++ )
            {
                Name += YSE[i];
            }
            return Name;
        }
    }
}
