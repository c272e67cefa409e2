using System;
using System.IO;

namespace SelvaRa.Tests.Library
{
    /// <summary>
    /// A file or folder under the temp folder, deleted on Dispose.
    /// </summary>
    internal sealed class TempFile : IDisposable
    {
        public TempFile(byte[] content = null)
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SelvaRaTests_" + Guid.NewGuid().ToString("N"));
            if (content != null) File.WriteAllBytes(Path, content);
        }

        public string Path { get; }

        public void Dispose()
        {
            if (Directory.Exists(Path)) Directory.Delete(Path, true);
            else if (File.Exists(Path)) File.Delete(Path);
        }
    }
}
