using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace SelvaRa.Library.Security
{
    public class Sha256Hash : IHashService
    {
        /// <summary>
        /// Static, so every instance uses the pepper given to the most recently constructed one.
        /// </summary>
        private static byte[] _pepper;

        /// <summary>
        /// Initializes a new instance of the <see cref="Sha256Hash"/> class.
        /// </summary>
        /// <param name="pepper">The pepper.</param>
        public Sha256Hash(byte[] pepper)
        {
            _pepper = pepper;
        }

        /// <summary>
        /// Hashes the password.
        /// </summary>
        /// <param name="securePassword">The password.</param>
        /// <returns>
        /// The hashed password.
        /// </returns>
        public string HashPassword(SecureString securePassword)
        {
            var salt = GetRandomSalt();
            var saltAndPepper = CombineSaltAndPepper(salt);
            // Stored format is Base64(hash) followed by Base64(salt). Both are 32 bytes, so each
            // part is 44 characters and the whole string is 88.
            return Convert.ToBase64String(HashPassword(securePassword, saltAndPepper)) + Convert.ToBase64String(salt);
        }

        /// <summary>
        /// Validates the hash.
        /// </summary>
        /// <param name="testPassword">The password.</param>
        /// <param name="realPasswordHash">The real password hash.</param>
        /// <returns>
        ///   <c>true</c> if [is password hash valid] [the specified password]; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidatePassword(SecureString testPassword, string realPasswordHash)
        {
            var passwordIsValid = false;
            // An empty test password or an empty stored hash returns false without any hashing.
            if (testPassword?.Length != 0 && !string.IsNullOrEmpty(realPasswordHash))
            {
                // Relies on both parts being the same length: 88 / 2 = 44, so the second half is
                // exactly the Base64 salt.
                var modded = realPasswordHash.Substring(realPasswordHash.Length / 2);
                var salt = Convert.FromBase64String(modded);
                var saltAndPepper = CombineSaltAndPepper(salt);
                // Rebuilds the string in the stored format so the whole string can be compared,
                // salt included.
                var testPasswordHash = Convert.ToBase64String(HashPassword(testPassword, saltAndPepper)) + modded;
                passwordIsValid = string.Equals(realPasswordHash, testPasswordHash);
            }

            return passwordIsValid;
        }

        /// <summary>
        /// Gets the random salt.
        /// </summary>
        /// <returns>A random 32 byte salt.</returns>
        private byte[] GetRandomSalt()
        {
            var saltBytes = new byte[32];
            var provider = new RNGCryptoServiceProvider();
            provider.GetBytes(saltBytes);
            return saltBytes;
        }

        /// <summary>
        /// Combines the salt and pepper.
        /// </summary>
        /// <param name="salt">The salt.</param>
        /// <returns></returns>
        private byte[] CombineSaltAndPepper(byte[] salt)
        {
            var saltAndPepperBytes = new byte[64];
            // Interleaves salt and pepper byte by byte. The pepper must have at least 32 bytes,
            // and only its first 32 are used.
            for (int i = 0, j = 0; i < 32; i++)
            {
                saltAndPepperBytes[j++] = salt[i];
                saltAndPepperBytes[j++] = _pepper[i];
            }

            return saltAndPepperBytes;
        }

        /// <summary>
        /// Hashes the password.
        /// </summary>
        /// <param name="securePassword">The password.</param>
        /// <param name="saltAndPepper">The salt and pepper byte array.</param>
        /// <returns></returns>
        private byte[] HashPassword(SecureString securePassword, byte[] saltAndPepper)
        {
            byte[] hash;
            using (var pinnedString = new PinnedString(securePassword))
            {
                var passwordBytesLength = Encoding.UTF8.GetByteCount(pinnedString.Value);
                var saltAndPepperLength = saltAndPepper.Length;
                // Sized to the exact UTF-8 byte count plus 64, so the salt and pepper start where
                // the password bytes end and fill the buffer.
                using (var pinnedByteArray = new PinnedByteArray(passwordBytesLength + saltAndPepperLength))
                {
                    int bytesWritten = Encoding.UTF8.GetBytes(pinnedString.Value, 0, pinnedString.Value.Length, pinnedByteArray.Value, 0);
                    Buffer.BlockCopy(saltAndPepper, 0, pinnedByteArray.Value, bytesWritten, saltAndPepper.Length);

                    var bytesToHash = pinnedByteArray.Value;
                    var sha = new SHA256Managed();
                    hash = sha.ComputeHash(bytesToHash);
                }
            }

            return hash;
        }
    }
}
