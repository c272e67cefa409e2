using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace SelvaRa.Library.Security
{
    /// <summary>
    /// An object containing a string pinned in memory
    /// </summary>
    public sealed class PinnedString : IDisposable, IEnumerable<char>
    {
        #region Fields

        /// <summary>
        /// A GCHandle used to reference the memory block containing the pinned value
        /// </summary>
        private GCHandle _pinnedStringGCHandle;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates a PinnedString instance with a string value
        /// </summary>
        /// <param name="value"> A string value to pin</param>
        public PinnedString(string value)
        {
            // The handle pins the same string instance that Value exposes, so Dispose wipes the
            // characters the caller passed in, not a copy.
            Value = value;
            _pinnedStringGCHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
        }

        /// <summary>
        /// Creates a PinnedString instance with a SecureString value
        /// </summary>
        /// <param name="secureString"> A SecureString value to pin</param>
        public PinnedString(SecureString secureString)
            : this(null, secureString, null)
        {
        }

        /// <summary>
        /// Creates a PinnedString instance containing a combination of string and SecureString values
        /// </summary>
        /// <param name="prefix"> The prefix to be pinned </param>
        /// <param name="secureString"> The SecureString value to pin </param>
        /// <param name="postfix"> The postfix to be pinned </param>
        public PinnedString(string prefix, SecureString secureString, string postfix)
        {
            // Starts unallocated so Dispose skips wiping and freeing if the pinning step never
            // ran.
            _pinnedStringGCHandle = new GCHandle();

            // Stays zero unless the BSTR was created, which is what the cleanup code checks before
            // freeing it.
            var ptrSecureString = IntPtr.Zero;

            // Prepare constrained regions (producing more code in this region) to garauntee integrity of operations, even in the event of thread abortion
            RuntimeHelpers.TryCode tryCode = delegate
            {
                // Store the length of the combined string
                var stringLength = (prefix?.Length ?? 0) + (secureString?.Length ?? 0) + (postfix?.Length ?? 0);

                // Create a string of equal length to allocate memory for the pinned string
                Value = new string('\0', stringLength);

                // Pin the memory of the allocated string
                ActionExtensions.ExecuteInConstrainedRegion(() => _pinnedStringGCHandle = GCHandle.Alloc(Value, GCHandleType.Pinned));

                // Convert SecureString to BSTR (Basic String - UTF16 length-prefixed binary string) equivalent to prevent the .net GC from moving it around as it relocates memory
                if (secureString != null)
                {
                    // Assigned inside the constrained region so the pointer is recorded before any
                    // abort, letting the cleanup code free it.
                    ActionExtensions.ExecuteInConstrainedRegion(() => ptrSecureString = Marshal.SecureStringToBSTR(secureString));
                }

                // Pinned memory address, similar to lock(object){}, will prevent the memory from getting moved while the .net garbage collector cleans up.
                var ptrPinnedStringObject = _pinnedStringGCHandle.AddrOfPinnedObject();

                // Byte offset into the pinned string, shared by all three copy loops so each part
                // lands right after the previous one.
                int i = 0;

                // Copy each byte from prefix to Pinned memory
                var prefixBytes = Encoding.Unicode.GetBytes(prefix ?? string.Empty);
                // Encoding.Unicode is UTF-16, two bytes per char, matching the in-memory layout of
                // a .NET string; "ab" as prefix fills bytes 0 to 3.
                for (int p = 0; p < prefixBytes.Length; p++, i++)
                {
                    Marshal.WriteByte(ptrPinnedStringObject, i, prefixBytes[p]);
                }

                // SecureString.Length counts chars, so a length of 5 gives 10 bytes of UTF-16 to
                // copy out of the BSTR.
                var sslength = (secureString?.Length ?? 0) * 2;
                for (int s = 0; s < sslength; s++, i++)
                {
                    // Copy each byte of secureString to Pinned memory
                    Marshal.WriteByte(ptrPinnedStringObject, i, Marshal.ReadByte(ptrSecureString, s));
                }

                // Copy each byte from postfix to Pinned memory
                var postfixBytes = Encoding.Unicode.GetBytes(postfix ?? string.Empty);
                // Continues at the offset left after the secure part, so the total bytes written
                // equal stringLength * 2 and stay inside the allocated string.
                for (int p = 0; p < postfixBytes.Length; p++, i++)
                {
                    Marshal.WriteByte(ptrPinnedStringObject, i, postfixBytes[p]);
                }
            };

            // Runs even if the try code throws or the thread is aborted, so the unmanaged
            // plaintext copy is always zeroed and released.
            RuntimeHelpers.CleanupCode cleanUpCode = delegate
            {
                // Free BSTR in CleanupCode block to prevent the operation from aborting half way through and exposing the secure string
                if (ptrSecureString != IntPtr.Zero)
                {
                    // Zeroes the BSTR before freeing it, so the decrypted text does not linger in
                    // unmanaged memory.
                    Marshal.ZeroFreeBSTR(ptrSecureString);
                }
            };

            // The null argument is the state object; both delegates capture their values through
            // closures instead.
            RuntimeHelpers.ExecuteCodeWithGuaranteedCleanup(tryCode, cleanUpCode, null);
        }

        #endregion Constructors

        /// <summary>
        /// Gets the pinned text
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Clears and releases the memory allocated for the pinned text
        /// </summary>
        public void Dispose()
        {
            // Dispose can be called more than once; after the first call the handle is no longer
            // allocated and the second call does nothing.
            if (_pinnedStringGCHandle.IsAllocated)
            {
                // Only valid while the handle is allocated, which the check above ensures.
                var ptr = _pinnedStringGCHandle.AddrOfPinnedObject();
                // Two bytes per UTF-16 char; a 4-char value gives 8 bytes to zero.
                var length = (Value?.Length ?? 0) * 2;

                // Writes in place into the string, so after Dispose the Value property holds only
                // null characters.
                for (int i = 0; i < length; i++)
                {
                    // Removes values stored in memory in case the gc doesn't reallocate the memory location
                    Marshal.WriteByte(ptr, i, 0x00);
                }

                // Release memory
                _pinnedStringGCHandle.Free();
            }
        }

        /// <summary>
        /// Gets the enumerator of the original value
        /// </summary>
        /// <returns> Returns the enumerator for the original value </returns>
        public IEnumerator<char> GetEnumerator()
        {
            // After Dispose this yields nothing rather than enumerating the zeroed characters.
            return _pinnedStringGCHandle.IsAllocated ? Value.GetEnumerator() : Enumerable.Empty<char>().GetEnumerator();
        }

        /// <summary>
        /// Non-generic IEnumerable required by IEnumerable&lt;char&gt;, forwarded to the generic
        /// enumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

        /// <summary>
        /// The overriden Equals function to compare two objects based on the original value
        /// </summary>
        /// <param name="obj"> The object to compare</param>
        /// <returns> Whether the objects are considered equal</returns>
        public override bool Equals(object obj)
        {
            // Compares by text, so a PinnedString equals another PinnedString or a plain string
            // holding the same characters.
            if (obj is PinnedString)
            {
            return (obj as PinnedString).Value == Value;
            }
            else if (obj is String)
            {
                // With a string argument, equality does not depend on which type is on the left of
                // the comparison.
                return (obj as String) == Value;
            }
            // For other types, falls back to reference equality.
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns the original string value
        /// </summary>
        /// <returns> Returns the original string value </returns>
        public override string ToString()
        {
            // Returns the pinned instance itself, so callers holding it see the wipe once the
            // object is disposed.
            return Value;
        }

        #region Methods

        /// <summary>
        /// Overriden function returning the underlying Value's Default HashCode
        /// </summary>
        /// <returns> The HashCode of the underlying Value</returns>
        public override int GetHashCode()
        {
            // Hashes by text, consistent with Equals, so equal values give equal hash codes.
            return Value?.GetHashCode() ?? -1937169414 + EqualityComparer<string>.Default.GetHashCode(Value);
        }

        /// <summary>
        /// Copies the original memory for uses that still deal in standard strings
        /// </summary>
        /// <returns> returns the original memory copied to a new string</returns>
        public string UnsafeCopy()
        {
            // Builds a separate string that is not pinned and that Dispose never wipes; the caller
            // owns that copy of the text.
            return new string(Value.ToCharArray());
        }

        #endregion Methods
    }
}
