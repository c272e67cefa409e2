/*
 * Holds a full image and a target size for a crop dialog. The view sets CroppedImage to the user's
 * crop, and CreateCroppedAndScaledImage cuts that region from the full image, scaled to fit the
 * target size without changing its aspect ratio.
 */
using SelvaRa.Library.Imaging;
using SelvaRa.Library.Wpf.Dialogs;
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SelvaRa.ViewModels.Data
{
    public class ImageSelectionDialogViewModel : DialogViewModel
    {
        public ImageSelectionDialogViewModel(string title, ImageSource fullImage, double finalWidth, double finalHeight)
            : base(title)
        {
            this.FullImage = fullImage;
            this.FinalWidth = finalWidth;
            this.FinalHeight = finalHeight;

            AddStandardButtons(showAccept: true, showCancel: true);
        }

        public ImageSource FullImage { get; }
        public double FinalWidth { get; }
        public double FinalHeight { get; }

        public ImageSource CroppedImage
        {
            get => GetNotifyProperty<ImageSource>();
            set => SetNotifyProperty(value);
        }

        public BitmapSource CreateCroppedAndScaledImage()
        {
            // Only a CroppedBitmap carries SourceRect, the region that is cut from FullImage
            // below.
            var croppedImage = this.CroppedImage as CroppedBitmap;

            double currentHeight = this.CroppedImage.Height;
            double currentWidth = this.CroppedImage.Width;
            // Example: a 400×200 crop into a 100×100 target gives ratios 0.5 and 0.25. The smaller
            // one, 0.25, yields 100×50, which fits both limits.
            double widthRatio = this.FinalHeight / currentHeight;
            double heightRatio = this.FinalWidth / currentWidth;
            double minRatio = Math.Min(widthRatio, heightRatio);

            double finalHeight = currentHeight * minRatio;
            // The cast to int below truncates, so 99.9 becomes 99.
            double finalWidth = currentWidth * minRatio;

            return ImageUtility.GetCroppedImage(
                this.FullImage as BitmapSource,
                croppedImage.SourceRect,
                (int)finalWidth,
                (int)finalHeight);
        }
    }
}
