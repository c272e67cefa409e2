using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using SelvaRa.Library.Zip;
using Xunit;

namespace SelvaRa.Tests.Library
{
    public class ZipUtilitiesTests
    {
        [Fact]
        public void ZipDirectoryPacksAndTheExtractorsUnpackByNameFilter()
        {
            using (var folder = new TempFile())
            using (var zip = new TempFile())
            {
                Directory.CreateDirectory(Path.Combine(folder.Path, "sub"));
                File.WriteAllText(Path.Combine(folder.Path, "GrabHistory_1.enc"), "grab");
                File.WriteAllText(Path.Combine(folder.Path, "sub", "Audit_2.enc"), "audit");

                Assert.True(ZipUtilities.ZipDirectory(folder.Path, zip.Path, true, null));
                Assert.True(ZipUtilities.IsZipFile(zip.Path));
                Assert.False(ZipUtilities.IsGZTarFile(zip.Path));

                Assert.Equal(new[] { "GrabHistory_1.enc", "sub/Audit_2.enc" }, ZipUtilities.ExtractZipArchiveNames(zip.Path).OrderBy(p => p));
                var filtered = ZipUtilities.ExtractZipArchive(zip.Path, new List<string> { "Audit" });
                Assert.Equal("audit", Encoding.UTF8.GetString(filtered.Single(p => p.Key == "sub/Audit_2.enc").Value));
                Assert.Equal(2, ZipUtilities.ExtractZipArchive(zip.Path, new List<string>()).Count);
                Assert.Equal("grab", Encoding.UTF8.GetString(ZipUtilities.ExtractFileFromZipArchive(zip.Path, "GrabHistory_1.enc")));
                Assert.Null(ZipUtilities.ExtractFileFromZipArchive(zip.Path, "missing.enc"));
            }
        }

        [Fact]
        public void GzTarArchivesGiveTheirFilteredEncFiles()
        {
            using (var tar = new TempFile())
            {
                using (var output = new TarOutputStream(new GZipOutputStream(File.Create(tar.Path)), Encoding.UTF8))
                {
                    foreach (var entry in new[] { "data/Audit_1.enc", "data/Audit_1.txt", "data/Error_1.enc" })
                    {
                        var bytes = Encoding.UTF8.GetBytes(entry);
                        var header = TarEntry.CreateTarEntry(entry);
                        header.Size = bytes.Length;
                        output.PutNextEntry(header);
                        output.Write(bytes, 0, bytes.Length);
                        output.CloseEntry();
                    }
                }

                Assert.True(ZipUtilities.IsGZTarFile(tar.Path));
                Assert.False(ZipUtilities.IsZipFile(tar.Path));
                var files = ZipUtilities.ExtractGZTarArchive(tar.Path, new List<string> { "data/Audit" });
                Assert.Equal("data/Audit_1.enc", Encoding.UTF8.GetString(files.Single().Value));
                Assert.Empty(ZipUtilities.ExtractGZTarArchive(tar.Path, new List<string>()));
            }
        }
    }
}
