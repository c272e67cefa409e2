/*
 * Derives salted PBKDF2 password hashes and stores the algorithm name, iteration count, salt and
 * hash in one colon-separated string. ValidatePassword reads those parameters back from the string
 * instead of from the instance, so stored hashes still validate after the constructor settings
 * change.
 */
using System;
using System.Linq;
using System.Security;
using System.Security.Cryptography;

namespace SelvaRa.Library.Security
{
    /// <summary>
    /// Based on the cryptography outlined in: https://crackstation.net/hashing-security.htm#properhashing
    /// </summary>
    public class Pbkdf2Hash : IHashService
    {
        private int _pbkdf2Iterations;
        private HashAlgorithmName _hashAlgorithm;

        public static int GetHashByteSize(HashAlgorithmName hashAlgorithmName)
        {
            using (var hashAlgorithm = HashAlgorithm.Create(hashAlgorithmName.Name))
            {
                // HashSize is in bits, so SHA256 gives 256 / 8 = 32 bytes, which is used as both
                // the salt length and the derived output length.
                return hashAlgorithm.HashSize / 8;
            }
        }

        public Pbkdf2Hash(int iterations = 10000, HashAlgorithmName? hashAlgorithm = default)
        {
            _pbkdf2Iterations = iterations;
            _hashAlgorithm = hashAlgorithm ?? HashAlgorithmName.SHA256;
        }

        //Returns a String of the form: AlgorithmName:Iterations:SaltInBase64:HashInBase64
        public string HashPassword(SecureString password)
        {
            int pbkdf2Size = GetHashByteSize(_hashAlgorithm);

            var csprng = new RNGCryptoServiceProvider();
            byte[] salt = new byte[pbkdf2Size];
            // A fresh random salt per call makes hashing the same password twice produce different
            // strings.
            csprng.GetBytes(salt);

            byte[] hash = GetPbkdf2Bytes(password, salt, _pbkdf2Iterations, pbkdf2Size, _hashAlgorithm);
            return _hashAlgorithm.Name + ":" + _pbkdf2Iterations + ":" + Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
        }

        //Returns true/false depending on if the given password matches the given stored hash.
        public bool ValidatePassword(SecureString password, string storedHash)
        {
            char[] delimiter = { ':' };
            string[] split = storedHash.Split(delimiter);
            // At least four fields are required, and any fields beyond the fourth are ignored. Bad
            // numbers or Base64 in the fields throw rather than return false.
            if (split.Length > 3)
            {
                var name = new HashAlgorithmName(split[0]);
                int iterations = int.Parse(split[1]);
                byte[] salt = Convert.FromBase64String(split[2]);
                byte[] hash = Convert.FromBase64String(split[3]);
                // The output length comes from the stored hash, so the recomputed bytes have the
                // same size for comparison.
                byte[] testHash = GetPbkdf2Bytes(password, salt, iterations, hash.Length, name);
                return hash.SequenceEqual(testHash);
            }
            return false;
        }

        private byte[] GetPbkdf2Bytes(SecureString password, byte[] salt, int iterations, int outputBytes, HashAlgorithmName algorithm)
        {
            using (PinnedString pinnedPassword = new PinnedString(password))
            using (Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(pinnedPassword.Value, salt, iterations, algorithm))
            {
                // The password is exposed as a plain string only inside this using scope.
                return rfc2898DeriveBytes.GetBytes(outputBytes);
            }
        }
    }
}
