/*
 * A fixed 24-byte opaque slot for a native C++ object, with static helpers that pass pointers to
 * SharpWrapper to copy one object into another or destroy one in place.
 */
using System.Runtime.InteropServices;
using CNSManaged;
using MercuryManaged;

namespace Native.Interop
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct NativeCppObject
    {
        /// <summary>
        /// Only one 8-byte field is declared; Size = 24 in the layout attribute reserves the rest
        /// of the native object's storage.
        /// </summary>
        private long _storage;

        public static unsafe void AssignFrom(NativeCppObject* target, NativeCppObject* source)
        {
            SharpWrapper.AssignNativeObject(target, source);
        }

        public static unsafe void Destroy(NativeCppObject* target)
        {
            SharpWrapper.DestroyNativeObject(target);
        }
    }
}
