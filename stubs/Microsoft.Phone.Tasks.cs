// Stand-in for the phone's Microsoft.Phone.Tasks (Microsoft.Phone.dll): the browser task prints the
// URI that it opens.
using System;

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("browser " + Uri);
        }
    }
}
