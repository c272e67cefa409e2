using System.IO;
using System.Text;
using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Data.Validation.Crc;
using Xunit;

namespace SelvaRa.Tests.Library
{
    /// <summary>
    /// The published check values: the CRC of the ASCII text "123456789".
    /// </summary>
    public class CrcTests
    {
        private static readonly byte[] Check = Encoding.ASCII.GetBytes("123456789");

        [Theory]
        [InlineData(Crc16Algorithm.CCITT, 0x29B1)]
        [InlineData(Crc16Algorithm.XModem, 0x31C3)]
        [InlineData(Crc16Algorithm.A, 0xBF05)]
        [InlineData(Crc16Algorithm.Kermit, 0x2189)]
        [InlineData(Crc16Algorithm.Usb, 0xB4C8)]
        [InlineData(Crc16Algorithm.Modbus, 0x4B37)]
        [InlineData(Crc16Algorithm.X25, 0x906E)]
        public void Crc16AlgorithmsGiveTheirCheckValues(Crc16Algorithm algorithm, int expected)
        {
            Assert.Equal((ulong)expected, CrcFactory.CreateCrc(algorithm).Calculate(Check));
        }

        [Theory]
        [InlineData(Crc32Algorithm.Crc32, 0xCBF43926u)]
        [InlineData(Crc32Algorithm.BZip2, 0xFC891918u)]
        [InlineData(Crc32Algorithm.Mpeg2, 0x0376E6E7u)]
        [InlineData(Crc32Algorithm.Posix, 0x765E7680u)]
        public void Crc32AlgorithmsGiveTheirCheckValues(Crc32Algorithm algorithm, uint expected)
        {
            Assert.Equal(expected, CrcFactory.CreateCrc(algorithm).Calculate(Check));
        }

        [Theory]
        [InlineData(Crc64Algorithm.Crc64, 0x6C40DF5F0B497347ul)]
        [InlineData(Crc64Algorithm.GO_ISO, 0xB90956C775A41001ul)]
        [InlineData(Crc64Algorithm.WE, 0x62EC59E3F1A4F00Aul)]
        [InlineData(Crc64Algorithm.XZ, 0x995DC9BBDF1939FAul)]
        public void Crc64AlgorithmsGiveTheirCheckValues(Crc64Algorithm algorithm, ulong expected)
        {
            Assert.Equal(expected, CrcFactory.CreateCrc(algorithm).Calculate(Check));
        }

        [Fact]
        public void Crc8GivesItsCheckValueAndPartsChainToTheWhole()
        {
            Assert.Equal(0xF4ul, CrcFactory.CreateCrc(Crc8Algorithm.Crc8).Calculate(Check));

            var crc = CrcFactory.CreateCrc(Crc32Algorithm.Crc32);
            var first = crc.CalculatePartial(Check, 0, 4);
            Assert.Equal(0xCBF43926ul, crc.FinalizeCrc(crc.CalculatePartial(Check, 4, 5, first)));
        }

        [Fact]
        public void Crc16IsArcInEveryOverloadAndChains()
        {
            // CRC-16/ARC: reflected polynomial 0x8005, seed 0.
            Assert.Equal(0xBB3D, Crc16.Calculate(0, Check, (uint)Check.Length));
            Assert.Equal(0xBB3D, Crc16.Calculate(Check, 0, Check.Length));
            Assert.Equal(0xBB3D, Crc16.Calculate(Crc16.Calculate(0, Check, 4), new[] { Check[4], Check[5], Check[6], Check[7], Check[8] }, 5));
            using (var file = new TempFile(Check))
            using (var stream = File.OpenRead(file.Path))
            {
                Assert.Equal(0xBB3D, Crc16.Calculate(stream));
            }
        }

        [Fact]
        public void Crc16CcittOfAStreamIsTheCcittCheckValue()
        {
            Assert.Equal(0x29B1, Crc16_CCITT.CalculateFileCrc(new MemoryStream(Check)));
        }
    }
}
