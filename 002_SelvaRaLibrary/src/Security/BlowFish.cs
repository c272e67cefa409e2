using System;
using System.Numerics;
using System.Text;

namespace SelvaRa.Library.Security
{
    /// <summary>
    /// The Blowfish block cipher (64-bit blocks, keys of 4 to 56 bytes), as published by Bruce
    /// Schneier. Each block is read as two big-endian 32-bit halves. The initial P-array and
    /// S-boxes are the fractional hex digits of pi, worked out once on first use.
    /// </summary>
    public class BlowFish
    {
        private const int Rounds = 16;
        private const int BlockSize = 8;

        private static readonly Lazy<uint[]> PiWords = new Lazy<uint[]>(() => ComputePiWords(18 + 4 * 256));

        private readonly uint[] _p = new uint[18];
        private readonly uint[] _s = new uint[4 * 256];

        /// <summary>
        /// The key is the UTF-8 bytes of the text.
        /// </summary>
        public BlowFish(string key) : this(Encoding.UTF8.GetBytes(key))
        {
        }

        public BlowFish(byte[] key)
        {
            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException(nameof(key));
            }

            var pi = PiWords.Value;
            Array.Copy(pi, 0, _p, 0, 18);
            Array.Copy(pi, 18, _s, 0, _s.Length);

            // The key bytes are cycled over the P-array, four to a word.
            var k = 0;
            for (var i = 0; i < 18; i++)
            {
                uint word = 0;
                for (var j = 0; j < 4; j++)
                {
                    word = (word << 8) | key[k];
                    k = (k + 1) % key.Length;
                }
                _p[i] ^= word;
            }

            // Each pair of P and S entries is replaced by the encryption of the previous pair,
            // starting from an all-zero block.
            uint left = 0, right = 0;
            for (var i = 0; i < 18; i += 2)
            {
                Encipher(ref left, ref right);
                _p[i] = left;
                _p[i + 1] = right;
            }
            for (var i = 0; i < _s.Length; i += 2)
            {
                Encipher(ref left, ref right);
                _s[i] = left;
                _s[i + 1] = right;
            }
        }

        /// <summary>
        /// Decrypts hex text in CBC mode: the first block is the initialization vector, and the
        /// rest is the UTF-8 text, with trailing zero bytes of padding dropped.
        /// </summary>
        public string Decrypt_CBC(string cipherText)
        {
            var data = HexToBytes(cipherText.Trim());
            if (data.Length < BlockSize || data.Length % BlockSize != 0)
            {
                throw new FormatException("The cipher text is not a whole number of blocks.");
            }

            var plain = new byte[data.Length - BlockSize];
            for (var offset = BlockSize; offset < data.Length; offset += BlockSize)
            {
                Array.Copy(data, offset, plain, offset - BlockSize, BlockSize);
                DecryptBlock(plain, offset - BlockSize);
                for (var i = 0; i < BlockSize; i++)
                {
                    plain[offset - BlockSize + i] ^= data[offset - BlockSize + i];
                }
            }

            return Encoding.UTF8.GetString(plain).TrimEnd('\0');
        }

        /// <summary>
        /// Encrypts the 8 bytes at offset in place.
        /// </summary>
        public void EncryptBlock(byte[] data, int offset)
        {
            uint left = ReadWord(data, offset), right = ReadWord(data, offset + 4);
            Encipher(ref left, ref right);
            WriteWord(data, offset, left);
            WriteWord(data, offset + 4, right);
        }

        /// <summary>
        /// Decrypts the 8 bytes at offset in place.
        /// </summary>
        public void DecryptBlock(byte[] data, int offset)
        {
            uint left = ReadWord(data, offset), right = ReadWord(data, offset + 4);
            Decipher(ref left, ref right);
            WriteWord(data, offset, left);
            WriteWord(data, offset + 4, right);
        }

        private uint F(uint x)
        {
            return ((_s[x >> 24] + _s[256 + ((x >> 16) & 0xFF)]) ^ _s[512 + ((x >> 8) & 0xFF)]) + _s[768 + (x & 0xFF)];
        }

        private void Encipher(ref uint left, ref uint right)
        {
            for (var i = 0; i < Rounds; i++)
            {
                left ^= _p[i];
                right ^= F(left);
                var swap = left;
                left = right;
                right = swap;
            }

            var last = left;
            left = right ^ _p[17];
            right = last ^ _p[16];
        }

        private void Decipher(ref uint left, ref uint right)
        {
            for (var i = Rounds + 1; i > 1; i--)
            {
                left ^= _p[i];
                right ^= F(left);
                var swap = left;
                left = right;
                right = swap;
            }

            var last = left;
            left = right ^ _p[0];
            right = last ^ _p[1];
        }

        private static uint ReadWord(byte[] data, int offset)
        {
            return (uint)(data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3]);
        }

        private static void WriteWord(byte[] data, int offset, uint value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        private static byte[] HexToBytes(string hex)
        {
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("The cipher text has an odd number of hex digits.");
            }

            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// The first count 32-bit words of the fraction of pi, from Machin's formula
        /// pi = 16 atan(1/5) - 4 atan(1/239) in fixed point with 64 guard bits.
        /// </summary>
        private static uint[] ComputePiWords(int count)
        {
            var bits = count * 32 + 64;
            var one = BigInteger.One << bits;
            var pi = 16 * ArcTanInverse(5, one) - 4 * ArcTanInverse(239, one);
            var fraction = (pi - 3 * one) >> 64;

            var words = new uint[count];
            for (var i = count - 1; i >= 0; i--)
            {
                words[i] = (uint)(fraction & uint.MaxValue);
                fraction >>= 32;
            }
            return words;
        }

        private static BigInteger ArcTanInverse(int x, BigInteger one)
        {
            var term = one / x;
            var sum = term;
            var square = x * x;
            for (var n = 3; !term.IsZero; n += 2)
            {
                term /= square;
                sum += (n % 4 == 3 ? -term : term) / n;
            }
            return sum;
        }
    }
}
