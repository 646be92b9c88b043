using Xunit;

namespace Tests
{
    /// <summary>Service1.getFirmRights with the AD login on (the site as the test command also serves it on port 8081).</summary>
    public class AdLoginTests
    {
        const string AdSite = "http://127.0.0.1:8081/Service1.svc";

        [Fact]
        public void AdAccountLogsInAsItsLoginAndWrongPasswordIsRefused()
        {
            var adUser = Site.Login();
            adUser.UserName = "fenra.ad";
            var response = Site.Call(AdSite, "getFirmRights", adUser);
            Assert.Equal("fenra", response.Value("EmployeeID"));
            Assert.Equal("Fenra#2026", response.Value("Employeepass"));
            Assert.NotNull(response.Unzip<System.Data.DataTable>("getFirmRightsResult"));

            adUser.Password = "wrong";
            Assert.Equal("Britevan Cydatix AD : Invalid context", Assert.Throws<SoapFault>(() => Site.Call(AdSite, "getFirmRights", adUser)).Message);
        }
    }
}
