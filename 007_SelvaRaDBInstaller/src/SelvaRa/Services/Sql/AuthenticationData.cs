#region

using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Library.Sql;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;

#endregion

namespace SelvaRa.Services.Sql
{
    /// <summary>
    /// Helper Class for managing what Authentication data is currently being 
    /// used for a particular credential.
    /// </summary>
    /// <example>Switching from connecting as the SelvaRa_app_role user to the NT Authenticated user.</example>
    public static class AppRoleUtility
    {
        #region Public Methods

        /// <summary>
        /// State is static and shared by every caller in the process, so the last call wins. A null
        /// credential or empty UserId leaves AppRole null, which turns role switching off.
        /// </summary>
        public static void SetAppRole(SqlServerService service, SqlCredential credential, string catalog)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));
            AppRole = !string.IsNullOrEmpty(credential?.UserId) ? new SqlAppRole(service, credential) : (SqlAppRole)null;
            _catalog = catalog;
        }
        #endregion

        #region Private Fiels
        static SqlServerService _service;
        private static string _catalog;
        #endregion

        #region Properties

        internal static SqlAppRole AppRole { get; private set; }

        public static bool AppRoleEnabled => AppRole != null;

        /// <summary>
        /// Ensures the sql connection is open and active for use.
        /// </summary>
        /// <param name="connection"></param>
        public static void EnsureOpenAndActive(SqlConnection connection, SqlTransaction transaction = null)
        {
            var state = connection.State;
            // A connection that is not open is opened, and one reporting Broken is reopened.
            if (!state.HasFlag(System.Data.ConnectionState.Open))
            {
                connection.Open();
            }
            else if (state.HasFlag(System.Data.ConnectionState.Broken))
            {
                connection.Open();
            }

            // The app role is only applied on connections to the configured catalog.
            if (connection.Database == _catalog)
            {
                // Nothing is switched when a transaction is passed, so the user inside a running
                // transaction stays unchanged.
                if (transaction == null)
                {
                    var user = _service.FetchCurrentUser(connection, transaction);
                    // The role is enabled only when the connection is not already running as the
                    // app role user.
                    if (AppRoleEnabled && user != AppRole.UserID)
                    {
                        AppRole.EnableAppRole(connection);
                    }
                }
            }
        }

        public static void DisableRole(SqlConnection connection)
        {
            if (connection.State.HasFlag(System.Data.ConnectionState.Open))
            {
                try
                {
                    // Unsets the role only when the connection is currently the app role user.
                    if (AppRoleEnabled && _service.FetchCurrentUser(connection, null) == AppRole.UserID)
                    {
                        AppRole.DisableAppRole(connection);
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed so that DisableAndClose still closes the
                    // connection.
                    Log.Error("Failed to disable application role.", e, null);
                }
            }
        }

        public static void DisableAndClose(SqlConnection connection)
        {
            if (connection.State.HasFlag(System.Data.ConnectionState.Open))
            {
                // The role is dropped before the close so the connection is not closed while still
                // running as the app role.
                DisableRole(connection);
                connection.Close();
            }
        }

        #endregion
    }

    /// <summary>
    /// Manager for encrypting/decrypting the app configuraiton/connection data (in production mode)
    /// </summary>
    public class AuthenticationData
    {
        #region Private Fields

        private SecureString _password;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationData" /> class.
        /// </summary>
        /// <param name="password">The password.</param>
        public AuthenticationData(SecureString password)
        {
            _password = password;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the sa.
        /// </summary>
        /// <value>The sa.</value>
        public SqlCredential SA { get; set; }

        /// <summary>
        /// Gets or sets the local.
        /// </summary>
        /// <value>The local.</value>
        public SqlCredential Local { get; set; }

        /// <summary>
        /// Gets or sets the enterprise.
        /// </summary>
        /// <value>The enterprise.</value>
        public SqlCredential Enterprise { get; set; }

        /// <summary>
        /// Gets or sets the ap p_ role.
        /// </summary>
        /// <value>The ap p_ role.</value>
        public SqlCredential AppRole { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the specified file data.
        /// </summary>
        /// <param name="fileData">The file data.</param>
        public void Load(byte[] fileData)
        {
            // The password holds the Base64 text of the AES key.
            using (var pass = new PinnedString(this._password))
            using (var key = new PinnedByteArray(Convert.FromBase64String(pass.Value)))
            {
                var index = 0;
                // The read order must match Serialize: SA, Local, Enterprise, AppRole.
                SA = GenerateCredential_v1(ref index, fileData, key);
                Local = GenerateCredential_v1(ref index, fileData, key);
                Enterprise = GenerateCredential_v1(ref index, fileData, key);
                AppRole = GenerateCredential_v1(ref index, fileData, key);
            }
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns>A byte[] with the entire file to write.</returns>
        public byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                using (var pass = new PinnedString(this._password))
                using (var key = new PinnedByteArray(Convert.FromBase64String(pass.Value)))
                {
                    //Create the file
                    var split = ":\"{0}\" :\"";
                    var tail = "\"";
                    // All four credentials must be set; a null one throws when its UserId is read.
                    foreach (var credential in new[] {this.SA, this.Local, this.Enterprise, this.AppRole})
                    {
                        // The plaintext is :"user" :"password", e.g. :"sa" :"pw".
                        using (var ps = new PinnedString(string.Format(split, credential.UserId), credential.Password, tail))
                        using (var bytes = new PinnedByteArray(Encoding.UTF8.GetBytes(ps.Value)))
                        {
                            //Encrypt
                            var iv = Aes.GenerateIV(256);
                            var convertedCredential = Aes.Encrypt(bytes.Value, key.Value, iv);
                            // Each record is 1 length byte, the IV, 1 length byte, then the
                            // ciphertext. Lengths are stored in a single byte, so both must stay
                            // at or below 255.
                            var write = new byte[1 + iv.Length + 1 + convertedCredential.Length];
                            var i = 0;
                            write[i++] = (byte)iv.Length;
                            Buffer.BlockCopy(iv, 0, write, i, iv.Length);
                            i += iv.Length;
                            write[i++] = (byte)convertedCredential.Length;
                            Buffer.BlockCopy(convertedCredential, 0, write, i, convertedCredential.Length);
                            ms.Write(write, 0, write.Length);
                        }
                    }
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Generates the credential_v1.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="fileData">The file data.</param>
        /// <param name="key">The key.</param>
        /// <returns>SqlCredential.</returns>
        private static SqlCredential GenerateCredential_v1(ref int index, byte[] fileData, PinnedByteArray key)
        {
            // Reads one record and moves index past it so the next call starts at the next record.
            var ksize = fileData[index++];
            var encodedKey = SegmentToArray(new ArraySegment<byte>(fileData, index, ksize));
            index += ksize;
            var vsize = fileData[index++];
            var encodedValue = SegmentToArray(new ArraySegment<byte>(fileData, index, vsize));
            index += vsize;
            using (var ps = new PinnedString(Aes.DecryptText(encodedValue, key.Value, encodedKey, Encoding.UTF8)))
            {
                // The user name is the text between the first :" and the following quote-space.
                var start = ps.Value.IndexOf(":\"") + 2;
                var length = ps.Value.IndexOf("\" ", start) - start;
                var username = ps.Value.Substring(start, length);
                // The password runs from the last :" to just before the final quote, so :"sa"
                // :"pw" yields pw.
                var pws = ps.Value.LastIndexOf(":\"") + 2;
                var plength = ps.Value.Length - pws - 1;
                using (var n = new PinnedString(ps.Value.Substring(pws, plength)))
                {
                    var password = new SecureString();
                    foreach (var c in n)
                    {
                        password.AppendChar(c);
                    }
                    // Read-only, so holders of the credential cannot alter the password.
                    password.MakeReadOnly();
                    return new SqlCredential(username, password);
                }
            }
        }

        /// <summary>
        /// Gets the resource file.
        /// </summary>
        /// <param name="resourceAssembly">The resource assembly.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns>System.Byte[].</returns>
        public static byte[] GetResourceFile(Assembly resourceAssembly, string resourceName)
        {
            byte[] bytes = null;
            using (var stream = resourceAssembly.GetManifestResourceStream(resourceName))
            {
                // If the resource name is not found the stream is null and this line throws.
                bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
            }
            return bytes;
        }

        /// <summary>
        /// Transforms an ArraySegment to a byte[].
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <returns>System.Byte[].</returns>
        internal static byte[] SegmentToArray(ArraySegment<byte> segment)
        {
            // Copies the bytes so the result no longer shares storage with fileData.
            var bytes = new byte[segment.Count];
            Buffer.BlockCopy(segment.Array, segment.Offset, bytes, 0, segment.Count);
            return bytes;
        }
        #endregion

    }
}
