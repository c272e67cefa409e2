/*
 * Parses the installer's key=value command-line switches into read-only strings and turns the
 * password into a read-only SecureString. An absent switch gives null, except the password, which
 * becomes an empty SecureString. Schema scripts are looked up in a SchemaScripts folder beside the
 * executable.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using SelvaRa.Library.Security;

namespace SelvaRaDBInstaller
{
    public class InstallConfig
    {
        public InstallConfig(string[] args, string exePath)
        {
            InstallType = GetArgValue(args, "-installtype=");
            SqlCmdPathArg = GetArgValue(args, "-sqlcmd=");
            Server = GetArgValue(args, "-server=");
            Instance = GetArgValue(args, "-instance=");
            UseWindowsAuthentication = GetArgValue(args, "-winauth=");
            Username = GetArgValue(args, "-user=");
            Password = GetArgValueAsSecureString(args, "-password=");
            Version = GetArgValue(args, "-version=");

            InstallLocal = GetArgValue(args, "-haslocal=");
            ScriptPath = Path.Combine(exePath, "SchemaScripts");
        }

        public string InstallType { get; }
        public string SqlCmdPathArg { get; }
        public string Server { get; }
        public string Instance { get; }
        public string UseWindowsAuthentication { get; }
        public string Username { get; }
        public SecureString Password { get; }
        public string Version { get; }
        public string InstallLocal { get; }
        public string ScriptPath { get; }

        /// <summary>
        /// Lowercases each argument for StartsWith, so keys must be given in lowercase, then strips
        /// the key with a case-insensitive Replace. Example: "-Server=DBHOST" with "-server=" gives
        /// "DBHOST"; the first matching argument wins.
        /// </summary>
        private string GetArgValue(string[] args, string argKey)
        {
            var arg = args.Where(p => p.ToLower().StartsWith(argKey)).FirstOrDefault();

            if (arg != null)
                return Regex.Replace(arg, argKey, string.Empty, RegexOptions.IgnoreCase);

            return null;
        }

        private SecureString GetArgValueAsSecureString(string[] args, string argKey)
        {
            var secureString = new SecureString();
            // Uses the key as a case-insensitive pattern anchored at the start; "-" and "=" have
            // no special meaning there.
            var pwd = args.Where(p => Regex.IsMatch(p, $"^{argKey}", RegexOptions.IgnoreCase)).FirstOrDefault();

            // A missing password leaves pwd null and the value empty, so an empty read-only
            // SecureString is returned.
            using (new PinnedString(pwd))
            using (var pinnedPassword = new PinnedString(Regex.Replace(pwd ?? string.Empty, argKey, string.Empty, RegexOptions.IgnoreCase)))
            {
                foreach (var c in pinnedPassword.Value)
                    secureString.AppendChar(c);

                secureString.MakeReadOnly();
                return secureString;
            }
        }
    }
}
