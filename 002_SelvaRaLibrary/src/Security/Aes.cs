using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelvaRa.Library.Security
{
    /// <summary>
    /// Static AES helpers over AesManaged, which runs in CBC mode with PKCS7 padding by default, so
    /// the same key and IV must be passed to Encrypt and Decrypt.
    /// </summary>
    public static class Aes
    {
        private static readonly Encoding DefaultTextEncoding = Encoding.UTF8;

        /// <summary>
        /// Encrypt the given bytes using AES.  The result can be decrypted using
        /// Decrypt().  The key and iv parameters must match.
        /// </summary>
        /// <param name="plainText">The data to encrypt.</param>
        /// <param name="key">The key to encrypt with.</param>
        /// <param name="iv">The initialization vector to encrypt with.</param>
        public static byte[] Encrypt(byte[] plainText, byte[] key, byte[] iv)
        {
            // Empty input is rejected as well as null, and ArgumentNullException is thrown for
            // both cases.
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

            byte[] encrypted;

            using (AesManaged aesAlg = new AesManaged())
            {
                // AesManaged only accepts 16, 24 or 32 byte keys and throws CryptographicException
                // for any other length.
                aesAlg.Key = key;
                // The IV must be exactly one block long, 16 bytes, or the setter throws.
                aesAlg.IV = iv;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        // With PKCS7 padding the output is always rounded up to the next 16 byte
                        // block, so 20 bytes of input give 32 bytes out and 16 bytes give 32.
                        csEncrypt.Write(plainText, 0, plainText.Length);
                    }
                    // The CryptoStream has to be disposed before ToArray, because disposing it
                    // flushes the final padded block; reading earlier would lose the last block.
                    encrypted = memoryStream.ToArray();
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        public static byte[] Encrypt(string plainText, byte[] key, byte[] iv, Encoding encoding = null)
        {
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException(nameof(plainText));
            }

            // The encoded bytes are wrapped in PinnedByteArray so the plaintext copy lives only
            // inside this using block.
            using(PinnedByteArray plainBytes = new PinnedByteArray((encoding ?? DefaultTextEncoding).GetBytes(plainText)))
            {
                return Encrypt(plainBytes.Value, key, iv);
            }
        }

        /// <summary>
        /// Decrypt the given bytes.  Assumes the data was encrypted using
        /// Encrypt(), using an identical key and iv.
        /// </summary>
        /// <param name="cipherText">The data to decrypt.</param>
        /// <param name="key">The key used for decryption.</param>
        /// <param name="iv">The initialization vector used for decryption.</param>
        public static byte[] Decrypt(byte[] cipherText, byte[] key, byte[] iv)
        {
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

            // Declare the array used to hold the decrypted bytes.
            byte[] decryptedBytes = null;

            // Create an AesManaged object with the specified key and IV.
            using (AesManaged aesAlg = new AesManaged())
            {
                aesAlg.Key = key;
                aesAlg.IV = iv;

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    // A wrong key, IV or corrupted final block usually shows up as a
                    // CryptographicException about invalid padding while reading, not as garbage
                    // output.
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (MemoryStream resultStream = new MemoryStream())
                        {
                            // The decrypted bytes are copied in 80 KB chunks until Read returns
                            // zero, so ciphertext of any length is handled.
                            byte[] buffer = new byte[80 * 1024];

                            int numBytesRead;
                            while ((numBytesRead = csDecrypt.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                resultStream.Write(buffer, 0, numBytesRead);
                            }

                            decryptedBytes = resultStream.ToArray();
                        }
                    }
                }
            }
            return decryptedBytes;
        }

        public static string DecryptText(byte[] cipherText, byte[] key, byte[] iv, Encoding encoding = null)
        {
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException(nameof(cipherText));
            }

            // The decrypted bytes are wrapped in PinnedByteArray so the plaintext buffer lives
            // only inside this using block; only the returned string escapes.
            using (PinnedByteArray textBytes = new PinnedByteArray(Decrypt(cipherText, key, iv)))
            {
                return (encoding ?? DefaultTextEncoding).GetString(textBytes.Value);
            }
        }

        /// <summary>
        /// keySize is in bits, so 128, 192 or 256 are accepted, and the default 256 gives a 32 byte
        /// key.
        /// </summary>
        public static byte[] GenerateKey(int keySize = 256)
        {
            AesManaged aes = new AesManaged { KeySize = keySize };
            aes.GenerateKey();
            return aes.Key;
        }

        /// <summary>
        /// The block size is fixed at 128 bits whatever keySize is, so this always returns 16
        /// bytes.
        /// </summary>
        public static byte[] GenerateIV(int keySize = 256)
        {
            AesManaged aes = new AesManaged { KeySize = keySize };
            aes.GenerateIV();
            return aes.IV;
        }
    }
}
