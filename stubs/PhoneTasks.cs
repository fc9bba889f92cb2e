// Stand-ins for Windows Phone's launchers (Microsoft.Phone.Tasks): a desktop has no store or phone browser,
// so Show() prints what it was asked to open.
using System;

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Console.WriteLine("MarketplaceReviewTask: asked to open the review page of this game.");
        }
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("WebBrowserTask: asked to open " + Uri);
        }
    }
}
