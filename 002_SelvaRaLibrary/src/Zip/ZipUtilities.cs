using SelvaRa.Library.Logging;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelvaRa.Library.Zip
{
    /// <summary>
    /// None of these methods throw. Failures are logged and reported as an empty result, null or
    /// false.
    /// </summary>
    public static class ZipUtilities
    {
        /// <summary>
        /// Extracts all the files with names in compare list from the Zip archive.
        /// Brings them into memory and returns a dictionary with all file byte arrays and names.
        /// </summary>
        /// <param name="zipFileName">
        /// Is a local file name on the machine which needs to be reached,
        /// obviously impersonation needs to be handled outside.
        /// </param>
        /// <returns></returns>
        public static Dictionary<string, byte[]> ExtractZipArchive(string zipFileName, List<String> filteredNames) {
            var extracted = new Dictionary<string, byte[]>();
            try {
                using (var zipFile = new ZipFile(zipFileName)) {
                    foreach (ZipEntry entry in zipFile) {
                        if (entry.IsFile) {
                            // Filtering out known items only based on a given set of names with indexes...
                            if (filteredNames.Any()) {
                                var filename = Path.GetFileNameWithoutExtension(entry.Name);
                                if (!filteredNames.Any(filter => filename.StartsWith(filter))) {
                                    continue;
                                }
                            }
                            using (var inputStream = zipFile.GetInputStream(entry)) {
                                using (var ms = new System.IO.MemoryStream()) {
                                    inputStream.CopyTo(ms);
                                    // Keys are full entry paths. A duplicate name makes Add throw,
                                    // and the whole call then returns empty.
                                    extracted.Add(entry.Name, ms.ToArray());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp) {
                Log.Error("Exception in ExtractZipArchive", exp);
                // Partial results are discarded, so callers get all files or none. A null
                // filteredNames ends up here too.
                extracted.Clear();
            }
            return extracted;
        }

        /// <summary>
        /// Zip file name extraction utility.
        /// Used to extract a list of already Zipped files, instead of Zipping manually.
        /// </summary>
        /// <param name="zipFileName">
        /// Is a local file name on the machine which needs to be reached,
        /// obviously impersonation needs to be handled outside.
        /// </param>
        /// <returns></returns>
        public static List<string> ExtractZipArchiveNames(string zipFileName) {
            var extracted = new List<string>();
            try {
                using (var zipFile = new ZipFile(zipFileName)) {
                    foreach (ZipEntry entry in zipFile) {
                        if (entry.IsFile) {
                            // Each entry is fully decompressed even though only its name is kept,
                            // so an unreadable entry makes the whole call return an empty list.
                            using (var inputStream = zipFile.GetInputStream(entry)) {
                                using (var ms = new System.IO.MemoryStream()) {
                                    inputStream.CopyTo(ms);
                                    extracted.Add(entry.Name);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp) {
                Log.Error("Exception in ExtractZipArchiveNames", exp);
                extracted.Clear();
            }
            return extracted;
        }

        /// <summary>
        /// Extracts a single file from the Zip archive into memory.
        /// Intended for use with small files, like a metafile.
        /// </summary>
        /// <param name="zipFileName"></param>
        /// <param name="compressedFileName"></param>
        /// <returns></returns>
        public static byte[] ExtractFileFromZipArchive(string zipFileName, string compressedFileName) {
            try {
                using (var zipFile = new ZipFile(zipFileName)) {
                    // Returns null when the entry is absent or reading fails.
                    var zipEntry = zipFile.GetEntry(compressedFileName);
                    if (zipEntry != null) {
                        using (var inputStream = zipFile.GetInputStream(zipEntry)) {
                            using (var ms = new System.IO.MemoryStream()) {
                                inputStream.CopyTo(ms);
                                return ms.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception exp) {
                Log.Error("Exception in ExtractFileFromZipArchive", exp);
            }
            return null;
        }

        /// <summary>
        /// Extracts all the files with names in compare list from the TarGZ archive.
        /// Brings them into memory and returns a dictionary with all file byte arrays and names.
        /// </summary>
        /// <param name="tarFileName">
        /// Is a local file name on the machine which needs to be reached,
        /// obviously impersonation needs to be handled outside.
        /// </param>
        /// <returns></returns>
        public static Dictionary<string, byte[]> ExtractGZTarArchive(string tarFileName, List<String> filteredNames) {
            var extracted = new Dictionary<string, byte[]>();
            try {
                // Unlike ExtractZipArchive, an empty filter here extracts nothing. Only
                // non-directory entries ending in ".enc" whose full path, folders included, starts
                // with a filter are kept.
                var haveFilter = filteredNames.Count > 0; 
                using (var inStream = new FileStream(tarFileName, FileMode.Open, FileAccess.Read)) {
                    using (Stream gzipStream = new GZipInputStream(inStream)) {
                        var tarIn = new TarInputStream(gzipStream);
                        TarEntry tarEntry;
                        while ((tarEntry = tarIn.GetNextEntry()) != null) {
                            var filter = haveFilter && filteredNames.Exists(x => tarEntry.Name.StartsWith(x));
                            if (!tarEntry.IsDirectory && tarEntry.Name.EndsWith(".enc")) {
                                if (filter) {
                                    using (var ms = new System.IO.MemoryStream()) {
                                        // Only the current entry's data is copied. Entries that
                                        // are skipped are passed over by the next GetNextEntry
                                        // call.
                                        tarIn.CopyEntryContents(ms);
                                        extracted.Add(tarEntry.Name, ms.ToArray());
                                    }
                                }
                            }
                        }
                        // tarIn is not in a using block, so it is closed explicitly. On an
                        // exception, only the outer streams are disposed.
                        tarIn.Close();
                    }
                }
            }
            catch (Exception exp) {
                Log.Error("Exception in ExtractGZTarArchive", exp);
                extracted.Clear();
            }
            return extracted;
        }

        /// <summary>
        /// Zip file check utility.
        /// Used to check if a file is actually a Zip archive.
        /// </summary>
        /// <param name="zipFileName">
        /// Is a local file name on the machine which needs to be reached,
        /// obviously impersonation needs to be handled outside.
        /// </param>
        /// <returns></returns>
        public static bool IsZipFile(string zipFileName) {
            try {
                using (var inStream = new FileStream(zipFileName, FileMode.Open, FileAccess.Read)) {
                    using (ZipInputStream zipStream = new ZipInputStream(inStream)) {
                        // Walking every entry header makes malformed input throw, which is
                        // reported as false. A missing or unreadable file also gives false.
                        do {
                        } while (zipStream.GetNextEntry() != null);
                    }
                    return true;
                }
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// GZip/Tar file check utility.
        /// Used to check if a file is actually a GZip/Tar archive.
        /// </summary>
        /// <param name="tarFileName">
        /// Is a local file name on the machine which needs to be reached,
        /// obviously impersonation needs to be handled outside.
        /// </param>
        /// <returns></returns>
        public static bool IsGZTarFile(string tarFileName) {
            try {
                using (var inStream = new FileStream(tarFileName, FileMode.Open, FileAccess.Read)) {
                    using (Stream gzipStream = new GZipInputStream(inStream)) {
                        var tarIn = new TarInputStream(gzipStream);
                        // The same check applies to gzip/tar: any error while reading the headers
                        // through, including a bad gzip stream, gives false.
                        do {
                        } while (tarIn.GetNextEntry() != null);
                        tarIn.Close();
                    }
                    return true;
                }
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Zip directory contents utility.
        /// Used to Zip contents of a directory.
        /// </summary>
        /// <param name="dstFilePath">
        /// Is a local file name on the machine which needs to be reached,
        /// obviously impersonation needs to be handled outside.
        /// </param>
        /// <returns></returns>
        public static bool ZipDirectory(string srcFolderPath, string dstFilePath, bool recursive, string fileFilter) {
            var dstFilePathCreated = false;
            try {
                // An older archive is removed first, so the existence check below reflects only
                // this run.
                if (File.Exists(dstFilePath)) {
                    File.Delete(dstFilePath);
                }
                FastZip fastZip = new FastZip();
                fastZip.CreateZip(dstFilePath, srcFolderPath, recursive, fileFilter);
                // Success is judged only by the destination file existing afterwards, not by its
                // contents.
                dstFilePathCreated = File.Exists(dstFilePath);
            }
            catch (Exception exp) {
                Log.Error("Exception in ZipDirectory", exp);
            }
            return dstFilePathCreated;
        }

    }
}
