/*
 * Checks that a request to Service1.svc with a listed host gets status 200, and with any other
 * host a 403 Invalid Request.
 */
using Xunit;

namespace Tests
{
    public class HostTests
    {
        [Fact]
        public void ListedHostPassesAndOtherHostIsRefused()
        {
            Assert.StartsWith("200", Site.Get("Service1.svc", "127.0.0.1"));
            Assert.StartsWith("403 Invalid Request", Site.Get("Service1.svc", "evil.example"));
        }
    }
}
