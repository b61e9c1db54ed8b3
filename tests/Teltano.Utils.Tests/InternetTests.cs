/*
 * Checks that CheckForInternetConnection is true only for a successful answer from the given url
 * and false otherwise.
 */
using Xunit;

namespace Teltano.Utils.Tests
{
    public class InternetTests
    {
        [Fact]
        public void CheckForInternetConnection_TrueOnlyForSuccess()
        {
            // Answers 204 for /generate_204 and 404 for any other path.
            using (var server = new LocalServer(c => c.Response.StatusCode = c.Request.Url.AbsolutePath == "/generate_204" ? 204 : 404))
            {
                Assert.True(Internet.CheckForInternetConnection(5000, server.Url + "generate_204"));
                Assert.False(Internet.CheckForInternetConnection(5000, server.Url + "missing"));
            }
        }

        [Fact]
        public void CheckForInternetConnection_FalseWhenUnreachableOrMalformed()
        {
            int port;
            // Takes the port of a server that is closed at once, so nothing listens there.
            using (var server = new LocalServer(c => { }))
                port = server.Port;

            Assert.False(Internet.CheckForInternetConnection(5000, "http://127.0.0.1:" + port + "/"));
            // A malformed url should give false, not an exception.
            Assert.False(Internet.CheckForInternetConnection(5000, "not a url"));
        }
    }
}
