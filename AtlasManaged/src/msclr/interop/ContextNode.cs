/*
 * Helpers for native interop marshalling. marshal_context keeps a list of objects and disposes
 * each IDisposable entry when it is disposed. NativeBytePointer frees a native byte array through
 * SharpWrapper.DeleteArray. UnicodeStringHolder copies a managed string into unmanaged memory as
 * UTF-16, hands out the address, and frees that memory on dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CNSManaged;
using MercuryManaged;

namespace msclr.interop
{
    // Holds the static _Needs_Context member.
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        // Called when the marshal_context is deleted.
        private void _Complete_Cleanup()
        {
            foreach (object node in _clean_up_list)
            {
                // Entries that do not implement IDisposable are skipped without error.
                IDisposable disposable = node as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is done, since the list holds only managed objects.
            if (disposing)
                _Complete_Cleanup();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class NativeBytePointer : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void _Delete()
        {
            SharpWrapper.DeleteArray((void*)_ptr);
        }

        private unsafe void _Delete_Finalizer()
        {
            SharpWrapper.DeleteArray((void*)_ptr);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            // Both branches free the array with DeleteArray, whether disposal came from user code
            // or the finalizer.
            if (disposing)
                SharpWrapper.DeleteArray((void*)_ptr);
            else
                _Delete_Finalizer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class UnicodeStringHolder : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public unsafe UnicodeStringHolder(char** toObject, string fromObject)
        {
            // StringToHGlobalUni allocates a null-terminated UTF-16 copy, and its address is
            // written through toObject. The holder owns that memory, so the receiver must not free
            // it. A null string gives IntPtr.Zero.
            _ip = Marshal.StringToHGlobalUni(fromObject);
            *toObject = (char*)_ip.ToPointer();
        }

        private void _Delete()
        {
            this._Delete_Cleanup();
        }

        private void _Delete_Cleanup()
        {
            // The zero check means a holder made from a null string frees nothing.
            if (_ip != IntPtr.Zero)
                Marshal.FreeHGlobal(_ip);
        }

        protected virtual void Dispose(bool disposing)
        {
            _Delete_Cleanup();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
