/*
 * Encrypts an existing PDF in place with 128-bit encryption and re-saves it to the same path.
 * Printing is permitted and every other permission is denied. The SecureString overload unwraps
 * the password through PinnedString and forwards it to the string overload, which does all the
 * work. Any exception is logged and reported as a false return instead of being thrown.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Objects.Data.Constants;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;
using System;
using System.Security;

namespace SelvaRa.Services.Report
{
    public static class PdfService
    {
        public static bool EncryptPdf(string pdfPath, SecureString password, EncryptionMode encryptionMode)
        {
            // The unwrapped password is used only inside this using block, so the PinnedString is
            // disposed as soon as the string overload returns.
            using (var NewUserPassword = new PinnedString(password))
            {
                return EncryptPdf(pdfPath, NewUserPassword.Value, encryptionMode);
            }
        }

        public static bool EncryptPdf(string pdfPath, string userPassword, EncryptionMode encryptionMode)
        {
            try
            {
                // Modify mode is needed because Save writes the encrypted result back over the
                // same file that was opened here.
                var document = PdfReader.Open(pdfPath, PdfDocumentOpenMode.Modify);

                PdfSecuritySettings securitySettings = document.SecuritySettings;
                // Printing is allowed at full quality. Copying, editing, annotating, assembling
                // and form filling are all denied.
                // 128-bit RC4 encryption; PDFsharp 6 has no separate accessibility-extraction
                // permission, so extraction is governed by PermitExtractContent alone.
                document.SecurityHandler.SetEncryptionToV2With128Bits();
                securitySettings.PermitAnnotations = false;
                securitySettings.PermitAssembleDocument = false;
                securitySettings.PermitExtractContent = false;
                securitySettings.PermitFormsFill = false;
                securitySettings.PermitFullQualityPrint = true;
                securitySettings.PermitModifyDocument = false;
                securitySettings.PermitPrint = true;

                switch (encryptionMode)
                {
                    case EncryptionMode.ReadOnly:
                        // ReadOnly sets only the owner password, so the file opens without a
                        // password but the permissions above apply until the owner password is
                        // given.
                        securitySettings.OwnerPassword = userPassword;
                        break;
                    case EncryptionMode.Full:
                        // Full sets the user password, so the password is needed just to open the
                        // file; encryption modes other than these two set no password.
                        securitySettings.UserPassword = userPassword;
                        break;
                }
                document.Save(pdfPath);
                return true;
            }
            catch (Exception ex)
            {
                // Failures are logged and turned into false, so callers must check the return
                // value.
                Log.Error("Exception in Encrypt Pdf", ex);
                return false;
            }
        }
    }
}
