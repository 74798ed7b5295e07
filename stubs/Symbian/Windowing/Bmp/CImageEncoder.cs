// Stand-in for the phone's image encoder binding: writes a CFbsBitmap to a file in the format
// of a MIME type, handing the encoding to System.Drawing's codecs.
namespace Symbian.Windowing.Bmp
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;

	public class CImageEncoder : IDisposable
	{
		private string fileName;
		private ImageCodecInfo codec;

		private CImageEncoder(string fileName, ImageCodecInfo codec)
		{
			this.fileName = fileName;
			this.codec = codec;
		}

		public static CImageEncoder CreateForFile(string fileName, string mimeType)
		{
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if (codec.MimeType == mimeType)
				{
					return new CImageEncoder(fileName, codec);
				}
			}
			throw new NotSupportedException(mimeType);
		}

		public void Convert(CFbsBitmap source)
		{
			using (Bitmap bitmap = Bitmap.FromNative(source))
			{
				bitmap.Save(this.fileName, this.codec, null);
			}
		}

		public void Dispose()
		{
		}
	}
}
