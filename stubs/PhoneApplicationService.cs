// Stand-in for Windows Phone's Microsoft.Phone.Shell.PhoneApplicationService: a desktop start is always a fresh Launch
// (a test may set Activate, as the phone does when it returns to a tombstoned game).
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

        public StartupMode StartupMode { get; set; }
    }
}
