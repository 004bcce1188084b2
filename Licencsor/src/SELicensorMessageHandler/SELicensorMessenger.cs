using System;
using System.Runtime.InteropServices;
using Licencsor; 

namespace SELicensorMessageHandler
{
    /// <summary>
    /// The fixed GUID is the class identity the host activates through COM, so changing it breaks
    /// the registration, and ClassInterfaceType.None exposes only ILicenseMessage.
    /// </summary>
    [ComVisible(true)]
    [Guid("97DC2C63-15F4-4E59-A20B-EFC258EE310B")]
    [ClassInterface(ClassInterfaceType.None)]

    // Implementation class for message handler
    public class SELicensorMessenger : ILicenseMessage
    {
        // Method called by Solid Edge each time it receives a licensing message.
        public void LicenseMessage(string Message, LicenseMessageContext Context)
        {
            // The Context value is ignored, so startup, checkout and expiry messages all appear
            // the same way and each one blocks until OK is pressed.
            System.Windows.Forms.MessageBox.Show(Message, "Licensing Message",  System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }
    }
}
