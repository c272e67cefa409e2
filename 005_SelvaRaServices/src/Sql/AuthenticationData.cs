/*
 * Keeps four SQL credentials (SA, Local, Enterprise and AppRole) and converts them to and from an
 * encrypted byte blob. The key is the Base64-decoded text of the password given to the
 * constructor. Each credential is encrypted separately with its own IV, and Load and Serialize
 * must walk the four in the same fixed order. Inside each encrypted record, the id and password
 * are stored as text of the form :"id" :"password". GetResourceFile reads such a blob from an
 * embedded resource.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Security;
using SelvaRa.Library.Security;

namespace SelvaRa.Services.Sql
{
    public class AuthenticationData
    {
        /// <summary>
        /// Holds the Base64 text of the key, not the key bytes; it is decoded each time Load or
        /// Serialize runs.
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
        /// Each object is encrypted. The format is [IVSize][IV][StringSize][String]([IVSize][IV][StringSize][String]...)
        /// </summary>
        public void Load(byte[] fileData)
        {
            using (var passwordNoSecure = new PinnedString(_password))
            {
                // Password text that is not valid Base64 makes Convert.FromBase64String throw a
                // FormatException here, before any record is read.
                var key = new PinnedByteArray(Convert.FromBase64String(passwordNoSecure.Value));
                try
                {
                    var index = 0;
                    // The shared index advances past each record, so the order of these
                    // assignments must mirror the list order in Serialize.
                    SA = Get(ref index);
                    Local = Get(ref index);
                    Enterprise = Get(ref index);
                    AppRole = Get(ref index);
                }
                finally
                {
                    key?.Dispose();
                }

                SqlCredential Get(ref int index)
                {
                    // Each length is a single byte, so an IV or a cipher can be at most 255 bytes
                    // long.
                    var ivLength = fileData[index++];
                    var iv = ToByteArray(new ArraySegment<byte>(fileData, index, ivLength));
                    index += ivLength;
                    var cipherLength = fileData[index++];
                    var cipher = ToByteArray(new ArraySegment<byte>(fileData, index, cipherLength));
                    index += cipherLength;
                    using (var credInfo = new PinnedString(Aes.DecryptText(cipher, key.Value, iv, System.Text.Encoding.UTF8)))
                    {
                        // Example: for :"sa" :"pw", the id starts at 2 and the quote before the
                        // space sits at 4, giving "sa". The last :" is at 6, so the password
                        // starts at 8 with length 11 - 8 - 1 = 2, which drops the closing quote
                        // and gives "pw".
                        var idStartIndex = credInfo.Value.IndexOf(":\"") + 2;
                        var idLength = credInfo.Value.IndexOf("\" ", idStartIndex) - idStartIndex;
                        var passwordStart = credInfo.Value.LastIndexOf(":\"") + 2;
                        var passwordLength = credInfo.Value.Length - passwordStart - 1;

                        var id = credInfo.Value.Substring(idStartIndex, idLength);
                        using (var securePasswordStr = new PinnedString(credInfo.Value.Substring(passwordStart, passwordLength)))
                        {
                            var securePassword = new SecureString();
                            foreach (var c in securePasswordStr)
                            {
                                securePassword.AppendChar(c);
                            }

                            // SqlCredential accepts only a read-only SecureString, so MakeReadOnly
                            // must run before the constructor.
                            securePassword.MakeReadOnly();
                            return new SqlCredential(id, securePassword);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each object is encrypted. The format is [IVSize][IV][StringSize][String]([IVSize][IV][StringSize][String]...)
        /// </summary>
        public byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                using (var passwordNoSecure = new PinnedString(_password))
                {
                    using (var key = new PinnedByteArray(Convert.FromBase64String(passwordNoSecure.Value)))
                    {
                        // Together these two strings produce :"id" :"password", the text that Load
                        // parses back.
                        var formatStart = ":\"{0}\" :\"";
                        var formatEnd = "\"";
                        var enumerable = new List<SqlCredential> { SA, Local, Enterprise, AppRole };
                        foreach (SqlCredential credential in enumerable)
                        {
                            using (var infoString = new PinnedString(string.Format(formatStart, credential.UserId), credential.Password, formatEnd))
                            {
                                using (var inBytes = new PinnedByteArray(System.Text.Encoding.UTF8.GetBytes(infoString.Value)))
                                {
                                    var iv = Aes.GenerateIV(256);
                                    var cipher = Aes.Encrypt(inBytes.Value, key.Value, iv);
                                    // The per-credential layout is one IV length byte, the IV, one
                                    // cipher length byte and then the cipher, matching what Load
                                    // reads back.
                                    var outBytes = new byte[1 + iv.Length + 1 + cipher.Length];
                                    var index = 0;
                                    outBytes[index++] = (byte)iv.Length;
                                    Buffer.BlockCopy(iv, 0, outBytes, index, iv.Length);
                                    index += iv.Length;
                                    outBytes[index++] = (byte)cipher.Length;
                                    Buffer.BlockCopy(cipher, 0, outBytes, index, cipher.Length);
                                    ms.Write(outBytes, 0, outBytes.Length);
                                }
                            }
                        }
                    }
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads the whole named manifest resource in one Read call, into a buffer sized from the
        /// stream length.
        /// </summary>
        public static byte[] GetResourceFile(Assembly resourceAssembly, string resourceName)
        {
            byte[] data = null;
            using (var resource = resourceAssembly.GetManifestResourceStream(resourceName))
            {
                data = new byte[resource.Length];
                resource.Read(data, 0, data.Length);
            }

            return data;
        }
        /// <summary>
        /// Copies only the segment's window into a new array, so the result is separate from the
        /// source buffer.
        /// </summary>
        internal static byte[] ToByteArray(ArraySegment<byte> segment)
        {
            var copy = new byte[segment.Count];
            Buffer.BlockCopy(segment.Array, segment.Offset, copy, 0, segment.Count);
            return copy;
        }
    }
}
