using System;
using System.Linq;
using System.Reflection;

namespace LicenseMessageHost
{
    /// <summary>
    /// Plays the CAD host's licensor: it finds the message handler by its class identity, as the
    /// host's COM activation does, and calls LicenseMessage with the message given on the command
    /// line and a context number as it crosses COM.
    /// </summary>
    static class Program
    {
        static readonly Guid MessengerClassId = new Guid("97DC2C63-15F4-4E59-A20B-EFC258EE310B");
        const int LicensorGetDaysUntilExpiration = 3;

        [STAThread]
        static void Main(string[] args)
        {
            string message = args.Length > 0 ? string.Join(" ", args) : "Your licence expires in 14 days.";
            Type messengerType = Assembly.Load("Licencsor").GetTypes().Single(t => t.GUID == MessengerClassId);
            object messenger = Activator.CreateInstance(messengerType);
            MethodInfo licenseMessage = messengerType.GetMethod("LicenseMessage");
            Type contextType = licenseMessage.GetParameters()[1].ParameterType;
            licenseMessage.Invoke(messenger, new[] { message, Enum.ToObject(contextType, LicensorGetDaysUntilExpiration) });
        }
    }
}
