using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Library.Extensions;
using Xunit;

namespace SelvaRa.Tests.Library
{
    public class ExtensionsTests
    {
        [Flags]
        private enum Kinds { None = 0, A = 1, B = 2, C = 4 }

        [Fact]
        public void FlagHelpersSetClearAndMatchAnyBit()
        {
            var kinds = Kinds.A.SetFlags(Kinds.C);
            Assert.Equal(Kinds.A | Kinds.C, kinds);
            Assert.True(kinds.HasAnyFlag(Kinds.B | Kinds.C));
            Assert.False(kinds.HasAnyFlag(Kinds.B));
            Assert.False(kinds.HasAnyFlag(Kinds.None));
            Assert.Equal(Kinds.C, kinds.ClearFlags(Kinds.A | Kinds.B));
        }

        [Fact]
        public void RoundTimestampRoundsHalvesUpAndKeepsTheOffset()
        {
            var offset = TimeSpan.FromHours(-5);
            var time = new DateTimeOffset(2020, 1, 1, 10, 0, 0, offset);
            Assert.Equal(time.AddSeconds(1), time.AddMilliseconds(500).RoundTimestamp());
            Assert.Equal(time, time.AddMilliseconds(499).RoundTimestamp(0));
            Assert.Equal(time.AddMilliseconds(123), time.AddTicks(1234567).RoundTimestamp(3));
            Assert.Equal(offset, time.AddMilliseconds(600).RoundTimestamp().Offset);
        }

        [Fact]
        public void CollectionHelpersFindElementTypesAndFirstDistinctItems()
        {
            Assert.Equal(typeof(int), typeof(List<int>).GetEnumerableGenericType());
            Assert.Equal(typeof(int), typeof(IEnumerable<int>).GetEnumerableGenericType());
            Assert.Null(typeof(string).GetEnumerableGenericType());
            Assert.Null(typeof(int?).GetEnumerableGenericType());
            Assert.True(typeof(int?).IsNullableValueType());
            Assert.Equal(typeof(List<int>), new List<int>().GetNonProxyType());

            var items = new[] { Tuple.Create(1, "a"), Tuple.Create(2, "a"), Tuple.Create(3, "b") };
            Assert.Equal(new[] { 1, 3 }, items.DistinctBy(p => p.Item2).Select(p => p.Item1));
        }
    }
}
