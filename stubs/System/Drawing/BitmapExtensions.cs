// Stand-in for the System.Drawing.Bitmap members of the phone's runtime that bridge to the
// native CFbsBitmap: Bitmap.FromNative and bitmap.NativeBitmap.
namespace System.Drawing
{
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;
    using Symbian.Windowing.Bmp;

    public static class BitmapExtensions
    {
        private static readonly ConditionalWeakTable<Bitmap, CFbsBitmap> sources = new ConditionalWeakTable<Bitmap, CFbsBitmap>();

        extension(Bitmap)
        {
            /// <summary>
            /// Copies the native pixels into a new Bitmap that remembers its source.
            /// </summary>
            public static Bitmap FromNative(CFbsBitmap native)
            {
                if (native == null)
                {
                    return null;
                }
                Size size = native.SizeInPixels;
                Bitmap bitmap;
                using (Bitmap view = new Bitmap(size.Width, size.Height, size.Width * 4, PixelFormat.Format32bppRgb, native.DataAddress))
                {
                    bitmap = new Bitmap(view);
                }
                sources.Add(bitmap, native);
                return bitmap;
            }
        }

        extension(Bitmap bitmap)
        {
            /// <summary>
            /// The CFbsBitmap this Bitmap was made from, or null.
            /// </summary>
            public CFbsBitmap NativeBitmap
            {
                get
                {
                    CFbsBitmap native;
                    sources.TryGetValue(bitmap, out native);
                    return native;
                }
            }
        }
    }
}
