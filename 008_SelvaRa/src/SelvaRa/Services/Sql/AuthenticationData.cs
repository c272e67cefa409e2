/*
 * Encrypts four SQL credentials (SA, Local, Enterprise, AppRole) into one byte blob and reads them
 * back, using key bytes decoded from the base64 password given to the constructor. Serialize turns
 * each credential into quoted text, encrypts it with a fresh IV and appends a length-prefixed
 * record. Load walks the same records in the same order with a shared running index, and
 * ReadNextCredential decrypts and parses each one. Load and Serialize must use the same password
 * and the same field order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using SelvaRa.Library.Security;

namespace SelvaRa.Services.Sql
{
    public class AuthenticationData
    {
        /// <summary>
        /// Holds the key as base64 text; Load and Serialize each decode it to raw key bytes on
        /// every call.
        /// </summary>
        private SecureString _password;

        public AuthenticationData(SecureString password)
        {
            _password = password;
        }

        public SqlCredential SA { get; set; }
        public SqlCredential Local { get; set; }
        public SqlCredential Enterprise { get; set; }
        public SqlCredential AppRole { get; set; }

        /// <summary>
        /// fileData must contain four records in the order SA, Local, Enterprise, AppRole, as
        /// Serialize writes them; each read moves index past its record so the next read starts at
        /// the following one.
        /// </summary>
        public void Load(byte[] fileData)
        {
            using (var passwordPin = new PinnedString(_password))
            {
                var keyPin = new PinnedByteArray(Convert.FromBase64String(passwordPin.Value));
                using (keyPin)
                {
                    int index = 0;

                    SA = ReadNextCredential(fileData, ref index, keyPin);
                    Local = ReadNextCredential(fileData, ref index, keyPin);
                    Enterprise = ReadNextCredential(fileData, ref index, keyPin);
                    AppRole = ReadNextCredential(fileData, ref index, keyPin);
                }
            }
        }

        public byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            using (var passwordPin = new PinnedString(_password))
            using (var keyPin = new PinnedByteArray(Convert.FromBase64String(passwordPin.Value)))
            {
                // Plaintext for each credential looks like :"userId" :"password"; user sa with
                // password x gives :"sa" :"x".
                string start = ":\"{0}\" :\"";
                string end = "\"";

                var credentials = new List<SqlCredential> { SA, Local, Enterprise, AppRole };
                foreach (var creds in credentials)
                {
                    using (var dataPin = new PinnedString(string.Format(start, creds.UserId), creds.Password, end))
                    using (var dataToEncryptPin = new PinnedByteArray(Encoding.UTF8.GetBytes(dataPin.Value)))
                    {
                        // Each record gets its own IV, stored unencrypted next to its ciphertext
                        // so Load can decrypt it.
                        var iv = Aes.GenerateIV(256);
                        var encryptedData = Aes.Encrypt(dataToEncryptPin.Value, keyPin.Value, iv);

                        // Record layout: one byte for the IV length, the IV, one byte for the
                        // ciphertext length, then the ciphertext.
                        var temp = new byte[1 + iv.Length + 1 + encryptedData.Length];
                        int index = 0;
                        temp[index++] = (byte) iv.Length;
                        Buffer.BlockCopy(iv, 0, temp, index, iv.Length);
                        index += iv.Length;

                        temp[index++] = (byte)encryptedData.Length;
                        Buffer.BlockCopy(encryptedData, 0, temp, index, encryptedData.Length);

                        ms.Write(temp, 0, temp.Length);
                    }       
                }
                return ms.ToArray();
            }
        }

        public static byte[] GetResourceFile(Assembly resourceAssembly, string resourceName)
        {
            byte[] targetFile = null;
            using (var fileStream = resourceAssembly.GetManifestResourceStream(resourceName))
            {
                targetFile = new byte[fileStream.Length];
                fileStream.Read(targetFile, 0, targetFile.Length);
            }
            return targetFile;
        }

        /// <summary>
        /// Copies only the segment's window of its backing array into a new array.
        /// </summary>
        internal static byte[] GetBytes(ArraySegment<byte> segment)
        {
            var result = new byte[segment.Count];
            Buffer.BlockCopy(segment.Array, segment.Offset, result, 0, segment.Count);
            return result;
        }

        private static SqlCredential ReadNextCredential(byte[] fileData, ref int index, PinnedByteArray keyPin)
        {
            var ivLength = (byte)fileData[index++];
            var iv = GetBytes(new ArraySegment<byte>(fileData, index, ivLength));
            index += ivLength;

            byte dataLength = fileData[index++];
            var encryptedData = GetBytes(new ArraySegment<byte>(fileData, index, dataLength));
            index += dataLength;

            using (var decryptedPin = new PinnedString(Aes.DecryptText(encryptedData, keyPin.Value, iv, Encoding.UTF8)))
            {
                // The user id starts after the first :" and ends before the next quote-space pair;
                // for :"sa" :"x", start is 2 and the length is 4 - 2 = 2, which gives "sa".
                int start = decryptedPin.Value.IndexOf(":\"") + 2;
                int end = decryptedPin.Value.IndexOf("\" ", start) - start;

                // The password starts after the last :" and ends before the trailing quote; for
                // :"sa" :"x" (length 10), the start is 6 + 2 = 8 and the length is 10 - 8 - 1 = 1,
                // which gives "x".
                int passwordStart = decryptedPin.Value.LastIndexOf(":\"") + 2;
                int passwordEnd = decryptedPin.Value.Length - passwordStart - 1;

                var userId = decryptedPin.Value.Substring(start, end);
                using (var passwordStringPin = new PinnedString(decryptedPin.Value.Substring(passwordStart, passwordEnd)))
                {
                    // SqlCredential accepts only a read-only SecureString, so the characters are
                    // copied in and the string is locked before it is used.
                    var passwordSecureString = new SecureString();
                    foreach (var c in passwordStringPin)
                    {
                        passwordSecureString.AppendChar(c);
                    }

                    passwordSecureString.MakeReadOnly();
                    return new SqlCredential(userId, passwordSecureString);
                }
            }
        }
    }
}
