using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    /// <summary>
    /// The whole image is taken until the user drags over it to crop a part.
    /// </summary>
    public partial class ImageSelectionDialog : Dialog
    {
        public ImageSelectionDialog(ImageSelectionDialogViewModel context) : base(context)
        {
            InitializeComponent();
            _context = context;
            if (context.FullImage is BitmapSource full)
            {
                context.CroppedImage = new CroppedBitmap(full, new Int32Rect(0, 0, full.PixelWidth, full.PixelHeight));
            }
        }

        private void HandleCropStart(object sender, MouseButtonEventArgs e) => _cropStart = e.GetPosition(FullImage);

        private void HandleCropEnd(object sender, MouseButtonEventArgs e)
        {
            // The drag's corners are scaled from the shown size to the image's pixels; a click
            // without a drag keeps the current crop.
            if (!(_context.FullImage is BitmapSource full))
            {
                return;
            }
            var end = e.GetPosition(FullImage);
            double scaleX = full.PixelWidth / FullImage.ActualWidth, scaleY = full.PixelHeight / FullImage.ActualHeight;
            var rect = new Int32Rect((int)(Math.Min(_cropStart.X, end.X) * scaleX), (int)(Math.Min(_cropStart.Y, end.Y) * scaleY),
                (int)(Math.Abs(end.X - _cropStart.X) * scaleX), (int)(Math.Abs(end.Y - _cropStart.Y) * scaleY));
            if (rect.Width > 0 && rect.Height > 0)
            {
                _context.CroppedImage = new CroppedBitmap(full, rect);
            }
        }

        private readonly ImageSelectionDialogViewModel _context;
        private Point _cropStart;
    }
}
