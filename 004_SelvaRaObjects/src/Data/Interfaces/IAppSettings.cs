/*
 * Settings contract: version, settings text, byte-array PDF and Excel passwords, a logo image, and
 * a read-only IsNew flag.
 */
using System;
using System.Drawing;

namespace SelvaRa.Objects.Data.Interfaces
{
    public interface IAppSettings
    {
        bool IsNew { get; }
        int Version { get; set; }
        string Settings { get; set; }
        byte[]  PdfPassword { get; set; }
        byte[] ExcelPassword { get; set; }
        Image CompanyLogo { get; set; }
    }
}
