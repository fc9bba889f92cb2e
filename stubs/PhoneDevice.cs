// Stand-in for Windows Phone's Microsoft.Devices.Environment: a desktop is not the phone, so it answers Emulator.
namespace Microsoft.Devices
{
    public enum DeviceType
    {
        Device,
        Emulator
    }

    public static class Environment
    {
        public static DeviceType DeviceType
        {
            get { return DeviceType.Emulator; }
        }
    }
}
