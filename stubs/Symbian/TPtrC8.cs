// Stand-in for the phone's Symbian.TPtrC8 binding: a constant descriptor over native bytes,
// filled by the native camera layer.
namespace Symbian
{
	using System;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct TPtrC8
	{
		private Int32 length;
		private byte* data;

		public Int32 Length
		{
			get { return this.length; }
		}

		public byte* Data
		{
			get { return this.data; }
		}
	}
}
