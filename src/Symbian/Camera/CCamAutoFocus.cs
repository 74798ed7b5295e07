/*
 * Wraps a native auto-focus object created for a camera device. It passes focus-range reads and
 * writes, focus attempts, cancel, reset and close calls to native exports, always through the base
 * class's native pointer. A flag records whether a range has been assigned. When no range has been
 * assigned, the first focus attempt sets it to Normal.
 */
using System;
using System.Runtime.InteropServices;

namespace Symbian.Camera
{
	internal class CCamAutoFocus : CBase
	{
		#region DllImports
		[DllImport("NativeHelper.dll", EntryPoint = "#226", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr NewL(IntPtr aCamera);
		[DllImport("NativeHelper.dll", EntryPoint = "#225", CallingConvention = CallingConvention.ThisCall)]
		static extern void AttemptOptimisedFocusL(IntPtr _this);
		[DllImport("NativeHelper.dll", EntryPoint = "#224", CallingConvention = CallingConvention.ThisCall)]
		static extern void SetFocusRangeL(IntPtr _this, AutoFocusRange aAFRange);
		[DllImport("NativeHelper.dll", EntryPoint = "#222", CallingConvention = CallingConvention.ThisCall)]
		static extern void GetFocusRange(IntPtr _this, ref AutoFocusRange aAFRange);
		[DllImport("NativeHelper.dll", EntryPoint = "#229", CallingConvention = CallingConvention.ThisCall)]
		static extern void Cancel(IntPtr _this);
		[DllImport("NativeHelper.dll", EntryPoint = "#223", CallingConvention = CallingConvention.ThisCall)]
		static extern void ResetToIdleL(IntPtr _this);
		[DllImport("NativeHelper.dll", EntryPoint = "#227", CallingConvention = CallingConvention.ThisCall)]
		static extern void Close(IntPtr _this);
		#endregion

		#region Constructors
		public CCamAutoFocus(CameraDevice camera) : base(NewL(camera.NativePtr), false)
		{
		}
		#endregion

		#region Properties
		public AutoFocusRange FocusRange
		{
			get
			{
				// Normal is only the starting value passed by reference; the getter returns
				// whatever the variable holds after the native call.
				AutoFocusRange value = AutoFocusRange.Normal; 
				GetFocusRange(base.NativePtr, ref value);
				return value;
			}
			set
			{ 
				SetFocusRangeL(base.NativePtr, value);
				// Runs only after the native setter returns without throwing, so a range counts as
				// set only when the native call completed.
				focusSet = true;
			}
		}
		#endregion

		#region Methods
		public void AttemptOptimisedFocus()
		{
			// Makes sure a range is applied before the first attempt; later attempts use whatever
			// range was last assigned.
			if (!focusSet)
			{
				FocusRange = AutoFocusRange.Normal;
			}
			AttemptOptimisedFocusL(base.NativePtr);
		}

		public void Cancel()
		{
			Cancel(base.NativePtr);
		}

		public void ResetToIdle()
		{
			ResetToIdleL(base.NativePtr);
		}

		public void Close()
		{
			Close(base.NativePtr);
		}
		#endregion

		#region Fields
		/// <summary>
		/// False until the FocusRange setter first completes; nothing shown here resets it.
		/// </summary>
		private bool focusSet;
		#endregion
	}
}
