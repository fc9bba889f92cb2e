// Stand-in for Windows Phone's Microsoft.Phone.Shell.PhoneApplicationService: a desktop start is a fresh Launch, or
// Activate (as the phone starts a tombstoned game again) when the environment variable ALONE_STARTUP_MODE is Activate.
namespace Microsoft.Phone.Shell
{
    public enum StartupMode
    {
        Launch,
        Activate
    }

    public class PhoneApplicationService
    {
        private static PhoneApplicationService current = new PhoneApplicationService();
        public static PhoneApplicationService Current
        {
            get { return current; }
        }

        /// <summary>
        /// Settable here, unlike the phone's read-only StartupMode.
        /// </summary>
        public StartupMode StartupMode { get; set; } =
            System.Environment.GetEnvironmentVariable("ALONE_STARTUP_MODE") == "Activate" ? StartupMode.Activate : StartupMode.Launch;
    }
}
