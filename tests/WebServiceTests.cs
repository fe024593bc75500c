/*
 * Runs the real WebService against the ApiServer stub on a loopback port chosen at start. The
 * static constructor starts one server for the whole class, so members added by one test stay in
 * its memory for the others. The instance constructor points both Settings URLs at that server
 * before each test, undoing the changes that GetWeeklySchedulesIsEmptyWhenTheCallFails makes.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Api;
using Xunit;
using ZenvoTro.ApiCalls;
using ZenvoTro.Helpers;

namespace ZenvoTro.Tests
{
    public class WebServiceTests
    {
        static readonly int Port = FreePort();

        static WebServiceTests()
        {
            new ApiServer(Port).Start();
        }

        public WebServiceTests()
        {
            Settings.MailchimpListMembersUrl = "http://127.0.0.1:" + Port + "/3.0/lists/test/members";
            Settings.DietSiteApiBase = "http://127.0.0.1:" + Port + "/api.php";
        }

        /// <summary>
        /// Port 0 lets the system pick an unused port; the listener is stopped at once, so the port
        /// is free for ApiServer or, when nothing else takes it, gives a failed connection.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public async Task SubscribeTakesEachValidAddressOnce()
        {
            var service = new WebService();
            Assert.True(await service.Subscribe("ann@example.com", "Ann"));
            Assert.False(await service.Subscribe("Ann@Example.com", "Ann"));
            Assert.False(await service.Subscribe("ann.example.com", "Ann"));
            // These two addresses differ only in the accented letter, so they give different
            // lowercase keys and both are taken.
            Assert.True(await service.Subscribe("zoë@example.com", "Zoë"));
            Assert.True(await service.Subscribe("zoé@example.com", "Zoé"));
        }

        [Fact]
        public async Task GetWeeklySchedulesGivesTheRowsOfTheCode()
        {
            var service = new WebService();
            // The expected rows come from WeeklySchedule.json beside the server: one row with code
            // "BM" and three with "WL".
            var row = Assert.Single(await service.GetWeeklySchedules("BM"));
            Assert.Equal((4, 1, 1, 21, "BM"), (row.Id, row.Day_Id, row.Meal_Type, row.Recipe_Id, row.Schedule_Type));
            Assert.Equal(3, (await service.GetWeeklySchedules("WL")).Count);
            Assert.Empty(await service.GetWeeklySchedules("none"));
        }

        [Fact]
        public async Task GetWeeklySchedulesIsEmptyWhenTheCallFails()
        {
            // A path the server does not know gives a 404; the free port below gives a failed
            // connection, and in both cases the list comes back empty.
            Settings.DietSiteApiBase = "http://127.0.0.1:" + Port + "/missing";
            Assert.Empty(await new WebService().GetWeeklySchedules("WL"));
            Settings.DietSiteApiBase = "http://127.0.0.1:" + FreePort() + "/api.php";
            Assert.Empty(await new WebService().GetWeeklySchedules("WL"));
        }

        [Fact]
        public async Task PostWhereNothingListensIsABadRequestWithAnError()
        {
            // The port is free, so no connection is made, and WebService.Post is expected to turn
            // that into a BadRequest response carrying at least one error.
            var response = await new WebService().Post("http://127.0.0.1:" + FreePort() + "/", "{}");
            Assert.Equal(HttpStatusCode.BadRequest, response.Status);
            Assert.True(response.HasError);
            Assert.NotEmpty(response.Errors);
        }
    }
}
