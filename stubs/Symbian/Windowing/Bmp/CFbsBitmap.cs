// Stand-in for the phone's Symbian.Windowing.Bmp.CFbsBitmap binding: a bitmap held by the
// native camera layer, 32 bits a pixel (0xFFRRGGBB), rows without padding.
namespace Symbian.Windowing.Bmp
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;

	public class CFbsBitmap : CBase
	{
		[DllImport("NativeHelper.dll", EntryPoint = "fbs_bitmap_size", CallingConvention = CallingConvention.Cdecl)]
		static extern void GetSizeInPixels(IntPtr _this, ref Size aSize);

		[DllImport("NativeHelper.dll", EntryPoint = "fbs_bitmap_data", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr GetDataAddress(IntPtr _this);

		public CFbsBitmap(IntPtr nativePtr, bool owns)
			: base(nativePtr, owns)
		{
		}

		public Size SizeInPixels
		{
			get { Size size = new Size(); GetSizeInPixels(this.NativePtr, ref size); return size; }
		}

		public IntPtr DataAddress
		{
			get { return GetDataAddress(this.NativePtr); }
		}
	}
}
