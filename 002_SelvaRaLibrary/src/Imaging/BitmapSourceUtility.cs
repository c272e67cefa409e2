/*
 * Converts WPF bitmaps to and from byte arrays and image files, choosing a JPEG, TIFF, PNG or BMP
 * codec from the file extension and falling back to BMP otherwise. CreateCroppedImage crops a
 * source, encodes the crop to PNG bytes through ImageToBytes, then decodes those bytes with one of
 * the ByteToImage overloads, optionally at a fixed pixel size. GetEncoderFromFile uses the same
 * extension mapping as the decoder switch in ImageFileToBitmapSource. The methods that take an
 * encoder add a frame to it before saving.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SelvaRa.Library.Imaging
{
	/// <summary>
	/// https://stackoverflow.com/questions/1546091/wpf-createbitmapsourcefromhbitmap-memory-leak
	/// </summary>
	public static class BitmapSourceUtility
	{
		public static BitmapSource ByteToImage(byte[] imageData)
		{
			// Disposing the stream is harmless because OnLoad caching decodes every pixel during
			// EndInit.
			using (var memoryStream = new MemoryStream(imageData))
			{
				var image = new BitmapImage();
				image.BeginInit();
				image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.StreamSource = memoryStream;
				image.EndInit();
				return image;
			}
		}

		public static byte[] ImageToBytes(BitmapSource image, BitmapEncoder encoder)
		{
			// A null image or encoder yields an empty array instead of throwing.
			if (image == null || encoder == null) return new byte[0];

			encoder.Frames.Add(BitmapFrame.Create(image));
			byte[] bit = null;
			using (var stream = new MemoryStream())
			{
				encoder.Save(stream);
				bit = new byte[stream.Length];
				// Save leaves the position at the end, so without rewinding the reader would copy
				// no bytes.
				stream.Seek(0, SeekOrigin.Begin);
				using (var reader = new BinaryReader(stream))
				{
					reader.Read(bit, 0, bit.Length);
				}
			}

			return bit;
		}

		public static BitmapSource ImageFileToBitmapSource(string filename)
		{
			// Reference: https://devblogs.microsoft.com/dotnet/converting-bitmap-and-bitmapsource/
			var extension = Path.GetExtension(filename)?.Trim().Trim('.').Trim().ToLower();
			// OnLoad caching decodes the pixels while the stream is open, so it is closed before
			// this method returns. FileShare.Read lets other readers open the file meanwhile.
			Stream memoryStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
			BitmapDecoder decoder;
			// The extension is normalised first, so "photo.JPG" becomes "jpg"; a file with no or
			// an unknown extension is handed to the BMP decoder.
			switch (extension)
			{
				case "jpg":
				case "jpeg":
					decoder = new JpegBitmapDecoder(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
					break;

				case "tif":
				case "tiff":
					decoder = new TiffBitmapDecoder(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
					break;

				case "png":
					decoder = new PngBitmapDecoder(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
					break;

				default:
					decoder = new BmpBitmapDecoder(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
					break;
			}

			// Only the first frame is returned, so later pages of a multi-page TIFF are dropped.
			var bitmapImage = decoder.Frames[0];
			memoryStream.Dispose();

			return bitmapImage;
		}

		public static BitmapImage ByteToImage(byte[] imageData, int decodePixelWidth, int decodePixelHeight)
		{
			if (imageData == null) return null;
			var image = new BitmapImage();
			image.BeginInit();
			// Zero or negative sizes are left unset; setting just one dimension lets the decoder
			// keep the aspect ratio.
			if (decodePixelWidth > 0) image.DecodePixelWidth = decodePixelWidth;
			if (decodePixelHeight > 0) image.DecodePixelHeight = decodePixelHeight;
			// This stream is never disposed and stays referenced by StreamSource, because Default
			// caching may read it again later.
			image.StreamSource = new MemoryStream(imageData);
			image.CreateOptions = BitmapCreateOptions.None;
			image.CacheOption = BitmapCacheOption.Default;
			image.EndInit();
			return image;
		}

		public static BitmapSource CreateCroppedImage(BitmapSource imageToCrop, Int32Rect cropRect, int rescaledWidth, int rescaledHeight)
		{
			// Create cropped bitmap first.
			var croppedBitmap = new CroppedBitmap(imageToCrop, cropRect);

			// Convert image to data so it can be transferred to image control.
			var croppedData = ImageToBytes(croppedBitmap, new PngBitmapEncoder());

			// Rescaling needs both sizes to be positive; width 100 with height 0 returns the crop
			// at its original size.
			if (rescaledWidth > 0 && rescaledHeight > 0)
			{
				// Rescale the image into an image with a fixed pixel width and height.
				return ByteToImage(croppedData, rescaledWidth, rescaledHeight);
			}
			else
			{
				return ByteToImage(croppedData);
			}
		}

		/// <summary>
		/// The encoder alone sets the file format, whatever the extension of filepath, and
		/// File.Create overwrites any existing file.
		/// </summary>
		public static void SaveBitmapImageAsFile(BitmapImage bitmapImage, string filepath, BitmapEncoder encoder)
		{
			// Reference# http://www.codeproject.com/KB/graphics/image2movie.aspx.
			encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
			using (var fs = File.Create(filepath))
			{
				encoder.Save(fs);
			}
		}

		public static BitmapEncoder GetEncoderFromFile(string filename)
		{
			BitmapEncoder encoder;
			// A null filename gives a null extension, which reaches the default case and returns a
			// BMP encoder.
			var extension = Path.GetExtension(filename)?.Trim().Trim('.').Trim().ToLower();
			switch (extension)
			{
				case "jpg":
				case "jpeg":
					encoder = new JpegBitmapEncoder();
					break;

				case "tif":
				case "tiff":
					encoder = new TiffBitmapEncoder();
					break;

				case "png":
					encoder = new PngBitmapEncoder();
					break;

				default:
					encoder = new BmpBitmapEncoder();
					break;
			}

			return encoder;
		}
	}
}
