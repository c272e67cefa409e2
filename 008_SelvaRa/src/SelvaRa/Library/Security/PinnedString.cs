namespace SelvaRa.Library.Security
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;

    /// <summary>
    /// This provides a method of securely copying and pinning a string in memory for use with
    /// unmanaged code. Please ensure you use a using statement when instanciating to dispose of
    /// the string when you are finished.
    /// </summary>
    public sealed class PinnedString : IDisposable, IEnumerable<char>
    {
        /// <summary>
        ///     The pinned string value
        /// </summary>
        private GCHandle _pinnedStringGCHandle;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PinnedString" /> class. This is must be
        ///     implemnted within a <see langword="using" /> statement to ensure correct cleanup.
        /// </summary>
        /// <param name="value">The value to pin in memory.</param>
        public PinnedString(string value)
        {
            // Pinning an existing string does not remove copies made before this call, so only
            // this instance is wiped later.
            Value = value;
            _pinnedStringGCHandle = GCHandle.Alloc(Value, GCHandleType.Pinned);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PinnedString" /> class. This is must be
        ///     implemnted within a <see langword="using" /> statement to ensure correct cleanup.
        /// </summary>
        /// <param name="secureString">The the SecureString to pin in memory.</param>
        public PinnedString(SecureString secureString)
            : this(null, secureString, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PinnedString" /> class. This is must be implemnted
        ///     within a <see langword="using" /> statement to ensure correct cleanup.
        /// </summary>
        /// <param name="prefix">(Optional) A prefix to the string to pin in memory.</param>
        /// <param name="secureString">The the SecureString to pin in memory.</param>
        /// <param name="postfix">(Optional) A postfix to the string to pin in memory.</param>
        /// <exception cref="Exception">The new string size must be the same as the old string size.</exception>
        public PinnedString(string prefix, SecureString secureString, string postfix)
        {
            _pinnedStringGCHandle = new GCHandle();
            var ptrSecureString = IntPtr.Zero;

            // The string is created filled with NUL chars and then overwritten through its pinned
            // address; its content is built only in pinned memory, never as a managed
            // intermediate.
            void TryCode(object usercode)
            {
                // Each length counts UTF-16 chars, so the buffer exactly fits the prefix, the
                // secret and the postfix; for example, 2 + 8 + 1 gives 11 chars, which is 22
                // bytes.
                var newStringValueLength = (prefix?.Length ?? 0) + (secureString?.Length ?? 0) + (postfix?.Length ?? 0);
                Value = new string((char) 0, newStringValueLength);

                // pin the new generated string object some memory
                ActionExtensions.ExecuteInConstrainedRegion(() => { _pinnedStringGCHandle = GCHandle.Alloc(Value, GCHandleType.Pinned); });

                // populate data with marshalling methods only
                if (secureString != null)
                {
                    // The BSTR holds the secret unencrypted in unmanaged memory; FinallyCode
                    // zeroes and frees it even when copying throws.
                    ActionExtensions.ExecuteInConstrainedRegion(() =>
                    {
                        // get the BSTR out of the secure string
                        ptrSecureString = Marshal.SecureStringToBSTR(secureString);
                    });
                }

                // copy the data into the pinned String memory
                var offset = 0;
                // The address stays valid only while the pin holds, so this must come after the
                // Alloc above.
                var ptrPinnedString = _pinnedStringGCHandle.AddrOfPinnedObject();

                // copy the prefix, if it exists
                var prefixBytes = Encoding.Unicode.GetBytes(prefix ?? string.Empty);
                // Encoding.Unicode gives UTF-16LE, which matches the in-memory layout of a .NET
                // string, so the bytes can be copied one for one.
                foreach (var prefixByte in prefixBytes)
                {
                    Marshal.WriteByte(ptrPinnedString, offset, prefixByte);
                    offset += 1;
                }

                // the length of a byte aray is twice that of the secure string
                var numBytesToCopy = (secureString?.Length ?? 0)*2;
                // The copy reads Length*2 bytes from the BSTR, not counting its length prefix or
                // its terminator.
                for (var s = 0; s < numBytesToCopy; s++)
                {
                    var val = Marshal.ReadByte(ptrSecureString, s);
                    Marshal.WriteByte(ptrPinnedString, offset, val);
                    offset += 1;
                }

                // copy the postfix, if it exists
                var postfixBytes = Encoding.Unicode.GetBytes(postfix ?? string.Empty);
                foreach (var postfixByte in postfixBytes)
                {
                    Marshal.WriteByte(ptrPinnedString, offset, postfixByte);
                    offset += 1;
                }
            }

            // This runs whether or not TryCode throws, so the unmanaged copy of the secret is
            // always zeroed and released.
            void FinallyCode(object usercode, bool exceptionThrown)
            {
                if (ptrSecureString != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(ptrSecureString);
                }
            }

            // Guaranteed cleanup means FinallyCode still runs under thread abort or out-of-memory
            // conditions during TryCode.
            RuntimeHelpers.ExecuteCodeWithGuaranteedCleanup(TryCode, FinallyCode, null);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; private set; }

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting
        ///     unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (!_pinnedStringGCHandle.IsAllocated)
            {
                return;
            }

            // The string's characters are overwritten in place, which changes an immutable string;
            // any code still holding a reference to Value sees NULs afterwards.
            var ptrPinnedString = _pinnedStringGCHandle.AddrOfPinnedObject();
            // Length times 2 covers every UTF-16 byte; a null Value gives zero, so nothing is
            // written.
            var numBytes = (Value?.Length ?? 0) * 2;
            for (var s = 0; s < numBytes; s++)
            {
                Marshal.WriteByte(ptrPinnedString, s, 0);
            }

            _pinnedStringGCHandle.Free();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="IEnumerator"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<char> GetEnumerator()
        {
            if (!_pinnedStringGCHandle.IsAllocated)
            {
                // After Dispose, enumeration returns an empty sequence instead of the zeroed
                // characters.
                return Enumerable.Empty<char>().GetEnumerator();
            }

            return Value.GetEnumerator();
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

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as PinnedString;

            if (other != null)
            {
                // Equality compares contents with ordinary string comparison and also accepts a
                // plain string on the other side.
                return other.Value == Value;
            }

            var s = obj as string;

            if (s != null)
            {
                return s == Value;
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public override int GetHashCode()
        {
            // The ?? binds to the whole right-hand expression, so a non-null Value gives its own
            // string hash and a null Value falls through to the constant plus the comparer's hash
            // for null.
            return Value?.GetHashCode() ?? -1937169414 + EqualityComparer<string>.Default.GetHashCode(Value);
        }

        /// <summary>
        ///     Do not use !!!
        ///     This method is meant for debugging purposes only.
        ///     The returned value is intentionally not pinned in memory and therefore could be copied and
        ///     lost due to garbage collection.
        /// </summary>
        /// <returns>A copy of the current state of the string.</returns>
        public string UnsafeCopy()
        {
            // The copy is an ordinary unpinned string that Dispose never wipes.
            return new string(this.Value.ToCharArray());
        }
    }

    /// <summary>
    /// Runs an action inside a finally block prepared as a constrained execution region, so thread
    /// aborts cannot interrupt it partway.
    /// </summary>
    internal static class ActionExtensions
    {
        public static void ExecuteInConstrainedRegion(this Action action)
        {
            // This must come immediately before the try so the runtime prepares the finally block
            // ahead of time.
            RuntimeHelpers.PrepareConstrainedRegions();

            try
            {
                /* intentionally blank */
            }
            finally
            {
                action();
            }
        }
    }
}
