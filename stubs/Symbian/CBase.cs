// Stand-in for the phone's Symbian.CBase binding: the base of every managed wrapper over a
// native object of the camera layer (here the emulated device in stubs/native).
namespace Symbian
{
	using System;
	using System.Runtime.InteropServices;

	public class CBase : IDisposable
	{
		[DllImport("NativeHelper.dll", EntryPoint = "cbase_delete", CallingConvention = CallingConvention.Cdecl)]
		static extern void Delete(IntPtr _this);

		private IntPtr nativePtr;
		private bool owns;

		/// <summary>
		/// A zero pointer is a native NewL that failed, and is refused.
		/// </summary>
		public CBase(IntPtr nativePtr, bool owns)
		{
			if (nativePtr == IntPtr.Zero)
			{
				throw new InvalidOperationException("The native object could not be created.");
			}
			this.nativePtr = nativePtr;
			this.owns = owns;
		}

		public IntPtr NativePtr
		{
			get { return this.nativePtr; }
		}

		/// <summary>
		/// Deletes the native object only when this wrapper owns it.
		/// </summary>
		public void Dispose()
		{
			if (this.owns && this.nativePtr != IntPtr.Zero)
			{
				Delete(this.nativePtr);
				this.nativePtr = IntPtr.Zero;
			}
		}
	}
}
