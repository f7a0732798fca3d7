using System;
using ShareMem;

namespace ShareMemReader
{
	/// <summary>
	/// A reader in another process: opens the area named by the argument by its name only, then
	/// prints its Size and its text.
	/// </summary>
	static class Program
	{
		static void Main(string[] args)
		{
			using (var reader = new SharedMemoryEx())
			{
				reader.Open(args[0]);
				Console.WriteLine(reader.Size);
				Console.WriteLine(reader.CopyToString());
			}
		}
	}
}
