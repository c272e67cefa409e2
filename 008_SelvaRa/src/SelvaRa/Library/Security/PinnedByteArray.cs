namespace SelvaRa.Library.Security
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    ///     This provides a method of securely copying and pinning a byte array in memory for use with
    ///     unmanaged code. Please ensure you use a <see langword="using"/> statement when instanciating
    ///     to dispose of the byte array when you are finished.
    /// </summary>
    public sealed class PinnedByteArray : IDisposable, IEnumerable<byte>
    {
        /// <summary>
        ///     The pinned byte array graph collection handle
        /// </summary>
        private GCHandle _pinnedByteArrayGCHandle;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PinnedByteArray"/> class. This is must be 
        ///     implemnted within a <see langword="using"/> statement to ensure correct cleanup.
        /// </summary>
        /// <param name="fixedSize"></param>
        public PinnedByteArray(int fixedSize)
        {
            _pinnedByteArrayGCHandle = new GCHandle();

            // The array is allocated here and pinned at once, so the GC never moves it and leaves
            // no unwiped copy behind.
            Value = new byte[fixedSize];
            _pinnedByteArrayGCHandle = GCHandle.Alloc(Value, GCHandleType.Pinned);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PinnedByteArray"/> class. This is must be
        ///     implemnted within a <see langword="using"/> statement to ensure correct cleanup.
        /// </summary>
        /// <param name="array">The array.</param>
        public PinnedByteArray(byte[] array)
        {
            // The caller's array is pinned in place and not copied, so Dispose zeroes the caller's
            // own buffer too.
            Value = array;
            _pinnedByteArrayGCHandle = GCHandle.Alloc(Value, GCHandleType.Pinned);
        }

        /// <summary>
        /// Gets or sets the <see cref="byte"/> at the specified index.
        /// </summary>
        /// <value>
        /// The <see cref="byte"/>.
        /// </value>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public byte this[int index]
        {
            get => Value[index];
            set => Value[index] = value;
        }

        /// <summary>
        ///     Length
        /// </summary>
        public int Length => Value.Length;

        /// <summary>
        ///     Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public byte[] Value { get; private set; }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // This check makes a second Dispose a no-op, because Free on an unallocated handle
            // would throw.
            if (!_pinnedByteArrayGCHandle.IsAllocated)
            {
                return;
            }

            // Bytes are zeroed before the handle is freed, while the array still cannot be moved
            // or copied by the GC.
            for (var i = 0; i < Value.Length; i++)
            {
                this.Value[i] = 0;
            }

            _pinnedByteArrayGCHandle.Free();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="IEnumerator"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<byte> GetEnumerator()
        {
            // Enumeration reads Value directly, so after Dispose it yields only zeros.
            return ((IEnumerable<byte>)Value).GetEnumerator();
        }

        /// <summary>
        ///     Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        ///     An <see cref="IEnumerator" /> object that can be used to iterate through
        ///     the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
