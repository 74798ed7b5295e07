/*
 * Wraps a native camera observer object and turns its callbacks into a managed event. The
 * constructor registers one static managed callback with the native object and passes a weak GC
 * handle to the wrapper as the callback's argument. When native code fires the callback,
 * ObserverCallback turns the handle back into the wrapper and raises Calledback with only the
 * event kind. Handlers then fetch that event's result through the matching Get method, which asks
 * the native object whether the result is ready. Video-buffering start and stop and frame-buffer
 * retrieval pass straight through to the native pointer.
 */
namespace Symbian.Camera
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using System.Security.Permissions;
	using Symbian.Windowing;
	using Symbian.Windowing.Bmp;
	
	internal class CCameraObserver : CBase	
	{
		/// <summary>
		/// Native code calls this signature. arg is the handle given to SetCallback, so one static
		/// delegate can serve every observer instance.
		/// </summary>
		private delegate void Callback(IntPtr arg, TCallbackEvent ev);
		private static readonly Callback callback = new Callback(ObserverCallback);
		private delegate void FrameBufferCallback(IntPtr frameBuffer, Int32 error);
		
		/// <summary>
		/// Event kinds arrive from native code as their ordinal values 0 through 5, so the native
		/// side must use the same member order; reordering or inserting a member changes which
		/// event handlers see.
		/// </summary>
		public enum TCallbackEvent
		{
			EReserveComplete,
			EPowerOnComplete,
			EViewFinderFrameReady,
			EImageBitmapReady,
			EImageDataReady,
			EOptimisedFocusComplete
		}

		public class CCameraEventArgs : EventArgs
		{
			TCallbackEvent ev;

			public CCameraEventArgs(TCallbackEvent ev)
			{
				this.ev = ev;
			}

			public TCallbackEvent Event
			{
				get { return this.ev; }
			}
		}

		[DllImport("NativeHelper.dll", EntryPoint = "#215", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr NewL();

		[DllImport("NativeHelper.dll", EntryPoint = "#292", CallingConvention = CallingConvention.ThisCall)]
		static extern void SetCallback(
			IntPtr _this,
			IntPtr callback,
			IntPtr arg);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#234", CallingConvention = CallingConvention.ThisCall)]
		static extern void AttachToAutoFocusL(
			IntPtr _this,
			IntPtr aAutoFocus);

		[DllImport("NativeHelper.dll", EntryPoint = "#213", CallingConvention = CallingConvention.ThisCall)]
		static extern bool GetReserveComplete(
			IntPtr _this,
			ref Int32 error);

		[DllImport("NativeHelper.dll", EntryPoint = "#212", CallingConvention = CallingConvention.ThisCall)]
		static extern bool GetPowerOnComplete(
			IntPtr _this,
			ref Int32 error);

		[DllImport("NativeHelper.dll", EntryPoint = "#214", CallingConvention = CallingConvention.ThisCall)]
		static extern bool GetViewFinderFrameReady(
			IntPtr _this, 
			ref IntPtr frame);

		[DllImport("NativeHelper.dll", EntryPoint = "#235", CallingConvention = CallingConvention.ThisCall)]
		static extern bool GetImageBitmapReady(
			IntPtr _this,
			ref IntPtr aImage,
			ref Int32 aError);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#233", CallingConvention = CallingConvention.ThisCall)]
		static extern bool GetImageDataReady(
			IntPtr _this,
			ref TPtrC8 aData,
			ref Int32 aError);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#236", CallingConvention = CallingConvention.ThisCall)]
		static extern bool GetOptimisedFocusComplete(
			IntPtr _this,
			ref Int32 error);
		
		[DllImport("NativeHelper.dll", EntryPoint = "#242", CallingConvention = CallingConvention.ThisCall)]
		static extern void StartVideoBuffering(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#241", CallingConvention = CallingConvention.ThisCall)]
		static extern void StopVideoBuffering(
			IntPtr _this);

		[DllImport("NativeHelper.dll", EntryPoint = "#243", CallingConvention = CallingConvention.ThisCall)]
		static extern IntPtr NextFrameBuffer(
			IntPtr _this);
			
		internal CCameraObserver(IntPtr nativePointer)
			: base(nativePointer, false)
		{
			// The native side keeps a pointer to the marshalled delegate, which the static field
			// keeps alive, and a weak handle to this object as the argument.
			SetCallback(nativePointer, Marshal.GetFunctionPointerForDelegate(callback), GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak)));
		}
		
		/// <summary>
		/// The event args carry only the event kind. Handlers read the result data and error code
		/// afterwards through the matching Get method.
		/// </summary>
		public event EventHandler<CCameraEventArgs> Calledback;
		
		public IntPtr NativePointer { get { return this.NativePtr; } }
		
		public void AttachToAutoFocus(CCamAutoFocus autoFocus)
		{
			AttachToAutoFocusL(this.NativePtr, autoFocus.NativePtr);
		}

		public bool GetReserveComplete(out Int32 error)
		{
			// An out value must be assigned before it can be passed by ref. error therefore stays
			// 0 unless the native call writes a code, and the same pattern is used by each Get
			// method below.
			error = 0;
			return GetReserveComplete(this.NativePtr, ref error);
		}

		public bool GetPowerOnComplete(out Int32 error)
		{
			error = 0;
			return GetPowerOnComplete(this.NativePtr, ref error);
		}

		public CFbsBitmap GetViewFinderFrameReady()
		{
			IntPtr frame = IntPtr.Zero; 
			// The frame pointer starts at zero and is wrapped only when the native call reports a
			// frame ready; otherwise the caller gets null.
			if (GetViewFinderFrameReady(this.NativePtr, ref frame))
			{
				return new CFbsBitmap(frame, true);
			}
			else
			{
				return null;
			}
		}

		public bool GetImageBitmapReady(out CFbsBitmap image, out Int32 error)
		{
			image = null;
			error = 0;
			IntPtr aImage = IntPtr.Zero;
			if (GetImageBitmapReady(this.NativePtr, ref aImage, ref error))
			{
				// A ready result may still carry a zero pointer. The method then returns true with
				// image left null, so callers must check both image and error.
				if (aImage != IntPtr.Zero)
				{
					image = new CFbsBitmap(aImage, false);
				}
				return true;
			}
			return false;
		}
		
		public unsafe bool GetImageDataReady(out byte[] data, out Int32 error)
		{
			data = null;
			error = 0;
			TPtrC8 aData = new TPtrC8();
			if (GetImageDataReady(this.NativePtr, ref aData, ref error))
			{
				// The bytes are copied into a managed array, so the returned data is separate from
				// the native buffer. A ready result with Length 0 returns true and leaves data
				// null.
				if (aData.Length > 0)
				{
					data = new byte[aData.Length];
					Marshal.Copy((IntPtr)aData.Data, data, 0, aData.Length);
				}
				return true;
			}
			return false;
		}
		
		public bool GetOptimisedFocusComplete(out Int32 error)
		{
			error = 0;
			return GetOptimisedFocusComplete(this.NativePtr, ref error);
		}
		
		public void StartVideoBuffering()
		{
			StartVideoBuffering(this.NativePtr);
		}
		
		public void StopVideoBuffering()
		{
			StopVideoBuffering(this.NativePtr);
		}

		internal IntPtr NextFrameBuffer()
		{
			return NextFrameBuffer(this.NativePtr);
		}

		/// <summary>
		/// Entry point for native code. Exceptions are swallowed so they never unwind into the
		/// native caller, and an observer that is gone ends the call quietly.
		/// </summary>
		private static void ObserverCallback(IntPtr handle, TCallbackEvent ev)
		{
			// The handle is weak, so the wrapper stays reachable only while managed code holds a
			// reference to it. Once it has been collected, Target is null and the event is
			// dropped.
			CCameraObserver arg = GCHandle.FromIntPtr(handle).Target as CCameraObserver;
			if (arg == null)
			{
				return;
			}
			
			try
			{
				arg.OnCalledback(new CCameraEventArgs(ev));
			}
			catch (Exception)
			{
			}
		}

		private void OnCalledback(CCameraEventArgs ev)
		{
			// Copying the delegate to a local keeps a concurrent unsubscribe from nulling it
			// between the check and the call.
			EventHandler<CCameraEventArgs> handler = this.Calledback;
			if (handler != null)
			{
				handler(this, ev);
			}
		}
	}
}
