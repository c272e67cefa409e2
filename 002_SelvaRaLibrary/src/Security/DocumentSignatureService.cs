/*
 * Signs strings with RSA over a SHA-512 hash and checks such signatures, keeping the key XML in a
 * SecureString that is unpinned into a PinnedString only while an RSA provider loads it.
 * SignDocument appends the Base64 signature straight onto the text.
 * GetDocumentAndValidateSignature splits that string back apart by taking a fixed-length tail as
 * the signature and the rest as the document, then verifies one against the other.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace SelvaRa.Library.Security
{
    public class DocumentSignatureService
    {
        /// <summary>
        /// A 128-byte signature encodes to ceil(128/3) = 43 groups × 4 = 172 Base64 characters, and
        /// every split below cuts exactly this many characters off the end.
        /// </summary>
        private const int Base64SignatureSize = 172;

        private SecureString _secureKey;

        public DocumentSignatureService(string publicKey)
        {
            _secureKey = new SecureString();
            // The XML is copied in one character at a time, and a null string throws here.
            foreach (char c in publicKey)
            {
                _secureKey.AppendChar(c);
            }
        }

        public DocumentSignatureService(SecureString privateKey)
        {
            // Stores the caller's SecureString reference itself, so disposing or changing it later
            // affects this instance.
            _secureKey = privateKey;
        }
        
        public static string GeneratePrivateRsaKey()
        {
            using (RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider())
            {
                // Passing true includes the private parameters, so the returned XML can sign and
                // passes IsPrivateRsaKey.
                return RSAalg.ToXmlString(true);
            }
        }

        public static bool IsPrivateRsaKey(SecureString privateKey)
        {
            try
            {
                using (PinnedString key = new PinnedString(privateKey))
                using (RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider())
                {
                    RSAalg.FromXmlString(key.Value);
                    // PublicOnly is false only when private parameters were loaded, while
                    // malformed XML throws and falls through to return false.
                    return !RSAalg.PublicOnly;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public string SignDocument(string document)
        {
            byte[] dataToSign = Encoding.UTF8.GetBytes(document);

            SHA512CryptoServiceProvider hash = new SHA512CryptoServiceProvider();

            using (PinnedString key = new PinnedString(_secureKey))
            using (RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider())
            {
                //The signature is made with the private key.
                RSAalg.FromXmlString(key.Value);

                // Signing needs the private parameters, so a key holding only public parameters
                // makes this throw.
                byte[] signedBytes = RSAalg.SignData(dataToSign, hash);
                string base64SignedBytes = Convert.ToBase64String(signedBytes);

                // No separator is added, so validation depends entirely on the fixed signature
                // length.
                return document + base64SignedBytes;
            }
        }

        public bool GetDocumentAndValidateSignature(string signedDocument, out string document)
        {
            // Stays null when the input is under 172 characters or the Base64 decode fails. After
            // GetDocument runs it holds the prefix even if verification then fails.
            document = null;
            bool verified = false;

            string base64DocumentSignature;
            if (GetSignature(signedDocument, out base64DocumentSignature))
            {
                // Any failure, such as bad Base64 or bad key XML, is swallowed, and the method
                // returns false.
                try
                {
                    byte[] documentSignature = Convert.FromBase64String(base64DocumentSignature);

                    SHA512CryptoServiceProvider hash = new SHA512CryptoServiceProvider();
                    using (PinnedString key = new PinnedString(_secureKey))
                    using (RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider())
                    {
                        RSAalg.FromXmlString(key.Value);
                        if (GetDocument(signedDocument, out document))
                        {
                            byte[] documentData = Encoding.UTF8.GetBytes(document);
                            verified = RSAalg.VerifyData(documentData, hash, documentSignature);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return verified;
        }

        private bool GetSignature(string signedDocument, out string signature)
        {
            bool found = false;
            if (signedDocument.Length >= Base64SignatureSize)
            {
                // For example, a 200-character input gives start index 28, so characters 28 to 199
                // form the signature.
                int startIndex = signedDocument.Length - Base64SignatureSize;
                signature = signedDocument.Substring(startIndex, Base64SignatureSize);
                found = true;
            }
            else
            {
                signature = string.Empty;
            }
            return found;
        }

        private bool GetDocument(string signedDocument, out string document)
        {
            bool found = false;
            if (signedDocument.Length >= Base64SignatureSize)
            {
                // With 200 characters the document is the first 28, and an input of exactly 172
                // characters yields an empty document.
                int documentSize = signedDocument.Length - Base64SignatureSize;
                document = signedDocument.Substring(0, documentSize);
                found = true;
            }
            else
            {
                document = string.Empty;
            }
            return found;
        }
    }
}
