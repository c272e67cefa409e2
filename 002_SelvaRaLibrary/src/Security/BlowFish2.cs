using System;
using System.Collections.Generic;
using System.Text;

namespace SelvaRa.Library.Security
{
    /// <summary>
    /// Decrypts the analyzers' encrypted export files: Blowfish in ECB mode, block by block, with
    /// the instruments' fixed key. Trailing zero bytes of padding are dropped from each line.
    /// </summary>
    public class BlowFish2
    {
        /// <summary>
        /// The instruments' key is not part of this source; this placeholder stands in its place.
        /// </summary>
        public const string KeyPlaceholder = "BLOWFISH2_KEY_PLACEHOLDER";

        private const int BlockSize = 8;

        private readonly BlowFish _cipher = new BlowFish(KeyPlaceholder);
        private readonly Encoding _encoding;

        public BlowFish2() : this(Encoding.UTF8)
        {
        }

        /// <summary>
        /// The encoding turns decrypted bytes into text when a call names none.
        /// </summary>
        public BlowFish2(Encoding encoding)
        {
            _encoding = encoding ?? Encoding.UTF8;
        }

        /// <summary>
        /// Decrypts the first length bytes of data. Only whole 8-byte blocks are decrypted; bytes
        /// past the last whole block are left out.
        /// </summary>
        public string DecryptLine(byte[] data, int length, Encoding encoding = null)
        {
            length = Math.Min(length, data.Length) / BlockSize * BlockSize;
            var plain = new byte[length];
            Array.Copy(data, plain, length);

            for (var offset = 0; offset < length; offset += BlockSize)
            {
                _cipher.DecryptBlock(plain, offset);
            }

            return (encoding ?? _encoding).GetString(plain).TrimEnd('\0');
        }

        /// <summary>
        /// Splits data into records of recordSize bytes and decrypts each into one string. A
        /// shorter last record is decrypted as far as its whole blocks go.
        /// </summary>
        public List<string> DecryptToString(byte[] data, int recordSize)
        {
            var records = new List<string>();
            for (var offset = 0; offset < data.Length; offset += recordSize)
            {
                var size = Math.Min(recordSize, data.Length - offset);
                var record = new byte[size];
                Array.Copy(data, offset, record, 0, size);
                records.Add(DecryptLine(record, size));
            }
            return records;
        }
    }
}
