/*
 * Checks whether files look like activation or key files, then verifies and parses signed
 * activation data. VerifyAndParseActivations first validates the signature, through a supplied
 * DocumentSignatureService or one built from the embedded key constant. ParseActivations then
 * checks the format version and deserializes the JSON into Activations. It also confirms that the
 * activation's server type matches this installation. Every failure becomes a VerifyAndParseResult
 * value rather than an exception, except for exception types not caught here.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SelvaRa.Services.DataGuard
{
    /// <summary>
    ///     Provides methods for generating and parsing activation data.
    /// </summary>
    public static class ActivationKeyService
    {
        private const string ActivationPublicKey = "<RSAKeyValue><Modulus>xXWnmgTBe3NfsGK/WE/Avy89jrYKJYo0o8kqr5xDrgx7NWqo/Qu3XadoOn5+zhBSrWrjQIfMQ5w+tZuppdNROBMnVaIJztB0gkq5ju0ub1xHcQMpFLwq5eLKJuBSTYep4tXv0xZT+KSEp+zJlZv3Ao5KrCwltK6pOXG63/gMnnE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Cheap content check with no parsing: true only when the file exists, is under 1500
        /// bytes, and its first 13 characters equal the first 13 of the embedded key constant. A
        /// file shorter than 13 characters returns false. A file whose first 13 characters match
        /// but whose remainder differs still returns true.
        /// </summary>
        public static bool IsPossibleRsaKeyFile(string filePath)
        {
            if (File.Exists(filePath) && new FileInfo(filePath).Length < 1500)
            {
                using (var stream = new StreamReader(filePath, System.Text.Encoding.UTF8))
                {
                    var buffer = new char[13];
                    if (stream.ReadBlock(buffer, 0, buffer.Length) == buffer.Length)
                    {
                        var start = new string(buffer);
                        return ActivationPublicKey.StartsWith(start);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Pre-filter only, not validation: true when the file exists, is under 900 bytes and its
        /// first character is an opening brace. An empty file makes Read return -1, so the result
        /// is false.
        /// </summary>
        public static bool IsPossibleActivationFile(string filePath)
        {
            if (File.Exists(filePath) && new FileInfo(filePath).Length < 900)
            {
                using (var stream = new StreamReader(filePath, System.Text.Encoding.UTF8))
                {
                    int ch = stream.Read();
                    return ch != -1 && ch == '{';
                }
            }

            return false;
        }

        /// <summary>
        ///     Verifies an activation data file to determine if it is correct and parses the contents.
        /// </summary>
        /// <param name="activationFileData">Signed activation data file.</param>
        /// <param name="activations">Activations that were activated.</param>
        /// <param name="docService">Optional document signature service to use for validating the signature.</param>
        /// <returns>A <see cref="VerifyAndParseResult" /> indicating the result of the verification and parsing.</returns>
        public static VerifyAndParseResult VerifyAndParseActivations(string activationFileData, out Activations activations, DocumentSignatureService docService = null)
        {
            // Both outputs start as failure, so every early exit leaves activations null and
            // returns Invalid.
            activations = null;
            var ret = VerifyAndParseResult.Invalid;
            try
            {
                // A caller-supplied service replaces the embedded key, which lets another signer's
                // key be used for verification.
                var svc = docService ?? new DocumentSignatureService(ActivationPublicKey);

                // Blank input is rejected before any signature work. Parsing runs only on the
                // document the signature check returns, never on the raw input.
                if (!string.IsNullOrWhiteSpace(activationFileData) &&
                    svc.GetDocumentAndValidateSignature(activationFileData, out var document))
                {
                    ret = ParseActivations(document, out activations);
                }
            }
            catch (CryptographicException ex)
            {
                // Only cryptographic failures are caught and turned into Invalid; other exception
                // types reach the caller.
                Log.Error("Error while verifying activations", ex);
            }

            return ret;
        }

        /// <summary>
        ///     Parses activation data.
        /// </summary>
        /// <param name="document">Json string.</param>
        /// <param name="activations">Activations that were activated.</param>
        /// <returns>A <see cref="VerifyAndParseResult" /> indicating the result of the parsing.</returns>
        private static VerifyAndParseResult ParseActivations(string document, out Activations activations)
        {
            activations = null;
            var ret = VerifyAndParseResult.Invalid;
            try
            {
                var obj = JObject.Parse(document);
                // The version is read from the raw JSON before full deserialization, so an unknown
                // future layout is never mapped onto Activations.
                var version = obj.Value<int>("FormatVersion");
                if (version == 1)
                {
                    activations = JsonConvert.DeserializeObject<Activations>(document);

                    // Check server edition
                    if (ActiveSettings.Instance.IsClientInstall)
                    {
                        ret = activations.ServerType == ServerInstallType.ClientServer
                            ? VerifyAndParseResult.Success
                            : VerifyAndParseResult.WrongServerType;
                    }
                    else
                    {
                        ret = activations.ServerType == ServerInstallType.Standalone
                            ? VerifyAndParseResult.Success
                            : VerifyAndParseResult.WrongServerType;
                    }
                }
                else if (version > 1)
                {
                    ret = VerifyAndParseResult.NewerVersion;
                }
                else
                {
                    ret = VerifyAndParseResult.UnsupportedVersion;
                }
            }
            catch (JsonReaderException ex)
            {
                Log.Error("Error parsing activations JSON", ex);
            }

            return ret;
        }

        /// <summary>
        /// Invalid is the starting value in both methods, so it is the result for anything not
        /// explicitly recognised.
        /// </summary>
        public enum VerifyAndParseResult
        {
            Success,
            Invalid,
            UnsupportedVersion,
            NewerVersion,
            WrongServerType
        }
    }
}
