using System.Windows;
using System.Windows.Media.Imaging;

namespace SelvaRa.Library.Imaging
{
	/// <summary>
	/// The image helpers the view models call, over BitmapSourceUtility.
	/// </summary>
	public static class ImageUtility
	{
		/// <summary>
		/// Null or empty data gives null.
		/// </summary>
		public static BitmapSource LoadBitmap(byte[] imageData)
		{
			return imageData == null || imageData.Length == 0 ? null : BitmapSourceUtility.ByteToImage(imageData);
		}

		public static byte[] GetRawImage(BitmapSource image, BitmapEncoder encoder)
		{
			return BitmapSourceUtility.ImageToBytes(image, encoder);
		}

		public static BitmapSource GetCroppedImage(BitmapSource image, Int32Rect cropRect, int width, int height)
		{
			return BitmapSourceUtility.CreateCroppedImage(image, cropRect, width, height);
		}
	}
}
