namespace SelvaRa.Library.Security
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Static helpers for AES with AesManaged defaults, which are CBC mode with PKCS7 padding, so
    /// the caller owns and must reuse the same key and IV for decryption.
    /// </summary>
    public static class Aes
    {
        /// <summary>
        /// Used whenever a string overload is called without an encoding, so encrypt and decrypt
        /// agree on UTF-8 unless both sides pass another encoding.
        /// </summary>
        private static readonly Encoding DefaultTextEncoding = Encoding.UTF8;

        /// <summary>
        ///     Encrypts a byte array using the encryption key and initialization vector given.
        /// </summary>
        /// <param name="plainText">The data to encrypt.</param>
        /// <param name="key">The encryption key.</param>
        /// <param name="iv">The initialization vector.</param>
        /// <returns>A byte[] of the encrypted data.</returns>
        public static byte[] Encrypt(byte[] plainText, byte[] key, byte[] iv)
        {
            // Empty input is rejected as if it were null, so an empty payload can never be
            // round-tripped through this method.
            if (plainText == null || plainText.Length == 0)
            {
                throw new ArgumentNullException(nameof(plainText));
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (iv == null || iv.Length == 0)
            {
                throw new ArgumentNullException(nameof(iv));
            }

            byte[] encryptedText;

            // Create an AesManaged object with the specified key and IV.
            using (var aesAlg = new AesManaged())
            {
                // Setting Key throws CryptographicException unless the length is 16, 24 or 32
                // bytes, and IV must be 16 bytes.
                aesAlg.Key = key;
                aesAlg.IV = iv;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for encryption.
                using (var msEncrypt = new MemoryStream())
                {
                    // The CryptoStream must be disposed before reading the MemoryStream, because
                    // disposal flushes the final padded block; reading inside this block would
                    // lose the last 16 bytes.
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(plainText, 0, plainText.Length);
                    }

                    // Output length is the input rounded up to the next 16-byte block, with a
                    // whole extra block when the input is already aligned; for example, 20 bytes
                    // in gives 32 out and 32 in gives 48.
                    encryptedText = msEncrypt.ToArray();
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encryptedText;
        }

        /// <summary>
        ///     Converts a <see cref="string"/> to a byte array and encrypts the byte array using the encryption key
        ///     and initialization vector given.
        /// </summary>
        /// <param name="plainText">The text to encrypt.</param>
        /// <param name="key">The encryption key.</param>
        /// <param name="iv">The initialization vector.</param>
        /// <param name="encoding">The encoding of the <see cref="string"/>.</param>
        /// <returns>A byte[] of the encrypted <see cref="string"/>.</returns>
        public static byte[] Encrypt(string plainText, byte[] key, byte[] iv, Encoding encoding = null)
        {
            // Empty strings are rejected here, before encoding, so the byte overload never sees a
            // zero-length array from this path.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException(nameof(plainText));
            }

            // The encoded bytes are pinned and zeroed on disposal, so the plaintext copy is wiped
            // once Encrypt returns; the ciphertext it returns is a separate array.
            using (var source = new PinnedByteArray((encoding ?? DefaultTextEncoding).GetBytes(plainText)))
            {
                return Encrypt(source.Value, key, iv);
            }
        }

        /// <summary>
        ///     Decrypts a byte array using the encryption key and initialization vector.
        /// </summary>
        /// <param name="cipherText">The encrypted byte array.</param>
        /// <param name="key">The encryption key.</param>
        /// <param name="iv">The initialization vector.</param>
        /// <returns>A byte[] of the decrypted <see cref="string"/>.</returns>
        public static byte[] Decrypt(byte[] cipherText, byte[] key, byte[] iv)
        {
            // The checks repeat those in Encrypt so that a bad argument reports its own parameter
            // name instead of failing inside the crypto stream.
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException(nameof(cipherText));
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (iv == null || iv.Length == 0)
            {
                throw new ArgumentNullException(nameof(iv));
            }

            // Declare the byte array to hold the decrypted bytes.
            byte[] plainText = null;

            // Create an AesManaged object with the specified key and IV.
            using (var aesAlg = new AesManaged())
            {
                aesAlg.Key = key;
                aesAlg.IV = iv;

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (var msDecrypt = new MemoryStream(cipherText))
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (var reader = new MemoryStream())
                        {
                            // An 81920-byte buffer keeps each chunk under the 85000-byte
                            // large-object-heap threshold.
                            var buffer = new byte[81920];
                            int count;
                            // Read returns zero only at end of stream; a wrong key, wrong IV or
                            // truncated input usually surfaces here as a padding
                            // CryptographicException.
                            while ((count = csDecrypt.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                reader.Write(buffer, 0, count);
                            }

                            plainText = reader.ToArray();
                        }
                    }
                }
            }

            // Return the text to the caller.
            return plainText;
        }

        /// <summary>
        ///     Decrypts a byte array using the encryption key and initialization vector.
        /// </summary>
        /// <param name="cipherText">The encrypted byte array.</param>
        /// <param name="key">The encryption key.</param>
        /// <param name="iv">The initialization vector.</param>
        /// <param name="encoding">The encoding in which to convert the resulting byte array to text.</param>
        /// <returns>The decrypted <see cref="string"/>.</returns>
        public static string DecryptText(byte[] cipherText, byte[] key, byte[] iv, Encoding encoding = null)
        {
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException(nameof(cipherText));
            }

            // The decrypted bytes are zeroed after conversion, but the returned string is an
            // ordinary managed string and is not wiped.
            using (var pinnedArray = new PinnedByteArray(Decrypt(cipherText, key, iv)))
            {
                return (encoding ?? DefaultTextEncoding).GetString(pinnedArray.Value);
            }
        }

        /// <summary>
        ///     Generates a random AES key.
        /// </summary>
        /// <param name="keySize">Size of the key. (256/128/192)</param>
        /// <returns>The random key as a byte array.</returns>
        public static byte[] GenerateKey(int keySize = 256)
        {
            // KeySize must be 128, 192 or 256, or the setter throws; the returned array holds
            // keySize / 8 bytes, for example 32 for 256.
            using (var aesAlg = new AesManaged { KeySize = keySize })
            {
                aesAlg.GenerateKey();

                return aesAlg.Key;
            }
        }

        /// <summary>
        ///     Generates a random AES initialization vector.
        /// </summary>
        /// <param name="keySize">Size of the key. (256/128/192)</param>
        /// <returns>The random initialization vector as a byte array.</returns>
        public static byte[] GenerateIV(int keySize = 256)
        {
            // The IV is always 16 bytes because the AES block size is fixed, so keySize only has
            // to be a legal value here and does not change the result.
            using (var aesAlg = new AesManaged { KeySize = keySize })
            {
                aesAlg.GenerateIV();

                return aesAlg.IV;
            }
        }
    }
}
