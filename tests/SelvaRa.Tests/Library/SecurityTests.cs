using System;
using System.Linq;
using System.Text;
using SelvaRa.Library.Security;
using Xunit;

namespace SelvaRa.Tests.Library
{
    public class SecurityTests
    {
        [Fact]
        public void AesRoundTripsPinnedText()
        {
            // PinnedString(SecureString) is left out: Mono's ExecuteCodeWithGuaranteedCleanup does
            // not run its code, so that constructor leaves Value null there.
            var key = Aes.GenerateKey();
            var iv = Aes.GenerateIV();
            // A fresh string: Dispose wipes the pinned characters in place, which must not hit an
            // interned literal.
            using (var pinned = new PinnedString(new string("pre-secret-post".ToCharArray())))
            {
                var cipher = Aes.Encrypt(pinned.Value, key, iv);
                Assert.Equal(16, cipher.Length);
                using (var decrypted = new PinnedString(Aes.DecryptText(cipher, key, iv)))
                {
                    Assert.Equal("pre-secret-post", decrypted.Value);
                }
                // Another key fails on the padding, or (about once in 256) yields other text.
                string wrong = null;
                try { wrong = Aes.DecryptText(cipher, Aes.GenerateKey(), iv); } catch (Exception) { }
                Assert.NotEqual("pre-secret-post", wrong);
                Assert.Throws<ArgumentNullException>(() => Aes.Encrypt(new byte[0], key, iv));
            }

            var wiped = new PinnedString(new string('s', 6));
            wiped.Dispose();
            Assert.Equal(new string('\0', 6), wiped.Value);
        }

        [Fact]
        public void BlowFishMatchesThePublishedTestVectors()
        {
            // Eric Young's Blowfish vectors: key, plain text, cipher text.
            var vectors = new[]
            {
                new[] { "0000000000000000", "0000000000000000", "4EF997456198DD78" },
                new[] { "FFFFFFFFFFFFFFFF", "FFFFFFFFFFFFFFFF", "51866FD5B85ECB8A" },
                new[] { "0123456789ABCDEF", "1111111111111111", "61F9C3802281B096" },
            };
            foreach (var v in vectors)
            {
                var cipher = new BlowFish(Hex(v[0]));
                var block = Hex(v[1]);
                cipher.EncryptBlock(block, 0);
                Assert.Equal(v[2], BitConverter.ToString(block).Replace("-", ""));
                cipher.DecryptBlock(block, 0);
                Assert.Equal(v[1], BitConverter.ToString(block).Replace("-", ""));
            }
        }

        [Fact]
        public void BlowFishDecryptsCbcHexText()
        {
            var cipher = new BlowFish("test key");
            var plain = Encoding.UTF8.GetBytes("{\"Audits\":[]}\0\0\0");
            var data = new byte[8 + plain.Length];
            var iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            Array.Copy(iv, data, 8);
            for (var offset = 0; offset < plain.Length; offset += 8)
            {
                for (var i = 0; i < 8; i++) data[8 + offset + i] = (byte)(plain[offset + i] ^ data[offset + i]);
                cipher.EncryptBlock(data, 8 + offset);
            }

            Assert.Equal("{\"Audits\":[]}", new BlowFish("test key").Decrypt_CBC(BitConverter.ToString(data).Replace("-", "") + "\r\n"));
        }

        [Fact]
        public void BlowFish2DecryptsLinesAndRecordsEncryptedWithItsKey()
        {
            var cipher = new BlowFish(BlowFish2.KeyPlaceholder);
            var record1 = Encrypt(cipher, "1,M500,12\r\n\0\0\0\0\0");
            var record2 = Encrypt(cipher, "2,M500,34\r\n\0\0\0\0\0");

            var blowFish = new BlowFish2();
            Assert.Equal("1,M500,12\r\n", blowFish.DecryptLine(record1, record1.Length));
            Assert.Equal(new[] { "1,M500,12\r\n", "2,M500,34\r\n" }, blowFish.DecryptToString(record1.Concat(record2).ToArray(), 16));

            Assert.Equal("µ", new BlowFish2(Encoding.UTF7).DecryptLine(Encrypt(cipher, Pad(Encoding.UTF7.GetBytes("µ"))), 8));
        }

        private static byte[] Pad(byte[] bytes)
        {
            var padded = new byte[(bytes.Length + 7) / 8 * 8];
            Array.Copy(bytes, padded, bytes.Length);
            return padded;
        }

        private static byte[] Encrypt(BlowFish cipher, string text)
        {
            return Encrypt(cipher, Encoding.UTF8.GetBytes(text));
        }

        private static byte[] Encrypt(BlowFish cipher, byte[] data)
        {
            data = (byte[])data.Clone();
            for (var offset = 0; offset < data.Length; offset += 8) cipher.EncryptBlock(data, offset);
            return data;
        }

        private static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
