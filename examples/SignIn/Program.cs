using System;
using Teltano.Utils;

namespace SignIn
{
    /// <summary>
    /// SignIn &lt;url&gt;: opens the sign-in window at url and prints the code it brings back.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: SignIn <url>");
                return 2;
            }

            var browser = new Browser();
            browser.Navigate(args[0]);
            browser.ShowDialog();

            Console.WriteLine(browser.UserClosed ? "closed by the user" : "code: " + browser.cod);
            return 0;
        }
    }
}
