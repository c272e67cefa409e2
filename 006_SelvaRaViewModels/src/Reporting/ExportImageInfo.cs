/*
 * Pairs an export format with a target directory, and from the format derives the file extension
 * and the System.Drawing encoder that images are saved with.
 */
using System.Drawing.Imaging;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.ViewModels.Reporting
{
    internal class ExportImageInfo
    {
        public ExportFormat Format { get; set; }

        public string TargetDir { get; set; }

        /// <summary>
        /// The extension is returned without a leading dot, for example "jpg" for Jpg.
        /// </summary>
        public string Extension
        {
            get
            {
                switch (Format)
                {
                    case ExportFormat.Jpg:
                        return "jpg";

                    case ExportFormat.Png:
                        return "png";
                }

                // Any format other than Jpg or Png yields an empty extension.
                return "";
            }
        }

        public ImageFormat ImageFormat
        {
            get
            {
                switch (Format)
                {
                    case ExportFormat.Jpg:
                        return ImageFormat.Jpeg;

                    // Every format other than Jpg is encoded as Png, including formats that get an
                    // empty extension above.
                    default: 
                        return ImageFormat.Png;
                }
            }
        }

        public ExportImageInfo(ExportFormat format, string targetDir)
        {
            Format = format;
            TargetDir = targetDir;
        }
    }
}
