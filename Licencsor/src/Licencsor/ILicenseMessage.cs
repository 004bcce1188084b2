using System;
using System.Runtime.InteropServices;

namespace Licencsor
{
    /// <summary>
    /// The scope GUID and name let the runtime treat this enum as equivalent to same-identified
    /// copies in other assemblies.
    /// </summary>
    [TypeIdentifierAttribute("5f3bd9f9-b22f-43b9-a77d-48de156c1a96", "Licencsor.LicenseMessageContext")]
    public enum LicenseMessageContext
    {
        LicensorStartup = 1,
        LicensorCheckout = 2,
        LicensorGetDaysUntilExpiration = 3
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("644E3A42-4C6F-4DBB-9065-7BAF9B37C4EB")]
    [TypeIdentifier]
    public interface ILicenseMessage
    {
        /// <summary>
        /// Message arrives as a COM BSTR; Context says which licensing step produced it.
        /// </summary>
        void LicenseMessage([In, MarshalAs(UnmanagedType.BStr)] string Message, LicenseMessageContext Context);
    }
}
