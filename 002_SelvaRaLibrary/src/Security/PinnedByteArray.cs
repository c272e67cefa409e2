/*
 * Keeps a byte array pinned in memory so the garbage collector cannot move it, and wipes it to
 * zeros on Dispose before releasing the pin; callers read and write it through the indexer, Value
 * or enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SelvaRa.Library.Security
{
    public sealed class PinnedByteArray : IDisposable, IEnumerable<byte>
    {
        private GCHandle _pinnedByteArrayGCHandle;

        public PinnedByteArray(int fixedSize)
        {
            _pinnedByteArrayGCHandle = new GCHandle();
            this.Value = new byte[fixedSize];
            this._pinnedByteArrayGCHandle = GCHandle.Alloc(Value, GCHandleType.Pinned);
        }

        /// <summary>
        /// Pins the caller's own array rather than a copy, so Dispose also zeroes the caller's
        /// data.
        /// </summary>
        public PinnedByteArray(byte[] array)
        {
            this.Value = array;
            this._pinnedByteArrayGCHandle = GCHandle.Alloc(Value, GCHandleType.Pinned);
        }

        public byte this[int index]
        {
            get => Value[index];
            set => Value[index] = value;
        }

        public int Length => Value.Length;

        public byte[] Value { get; private set; }

        public void Dispose()
        {
            // The IsAllocated check makes a second Dispose do nothing, since Free has already
            // released the handle.
            if (_pinnedByteArrayGCHandle.IsAllocated)
            {
                for (var i = 0; i < Value.Length; i++)
                {
                    this.Value[i] = 0;
                }

                _pinnedByteArrayGCHandle.Free();
            }
        }

        public IEnumerator<byte> GetEnumerator()
        {
            return ((IEnumerable<byte>)Value).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
