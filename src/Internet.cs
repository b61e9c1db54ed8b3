using System;
using System.Net;

namespace Teltano.Utils
{
    public static class Internet
    {
        /// <summary>
        /// Check fot internet connection using http request
        /// </summary>
        /// <param name="timeoutMs">The connection timeout in milliseconds (default: 10s)</param>
        /// <param name="url">A reference http url for network check: If null the method will use some Google sites that are supposed to be available in all of the geo-restricted areas, (computer language names website as fallback and to ensure at least one check will be done).</param>
        /// <returns>Whether the http reuest was successful or not. Returns false if any exception is thrown.</returns>
        public static bool CheckForInternetConnection(int timeoutMs = 10000, string url = null)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    // InstalledUICulture is the OS install language, not the current user's, e.g.
                    // "zh-CN" picks the second site.
                    var localCultureName = System.Globalization.CultureInfo.InstalledUICulture.Name;
                    //a list of reference websites for the current culture, for regions where the default site may not be reachable
                    if (localCultureName.StartsWith("fa"))
                        url = "http://www.aparat.com";
                    else if (localCultureName.StartsWith("zh"))
                        url = "http://www.baidu.com";
                    else
                        url = "http://www.gstatic.com/generate_204";
                }

                // Malformed urls, and non-HTTP schemes that fail the cast, throw here and end in
                // false.
                var webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.KeepAlive = false;
                webRequest.Timeout = timeoutMs;
                // Only a success status returns true. 4xx and 5xx statuses, and timeouts, make
                // GetResponse throw WebException.
                using (var response = webRequest.GetResponse())
                    return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
