/*
 * Tests follow the app from its first start to the camera by driving it with text commands and
 * checking the text of the screen that results. Each test sends commands through Start and Do,
 * which return that screen text, and then looks in the secure store through Secure. The
 * constructor adds one company to the data before each test. Sign-in and passcode state carry over
 * from one Start call to the next within a test, so a later start can open on the passcode page
 * instead of sign-in.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BraviNor.Core;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace BraviNor.Tests.Part022
{
    /// <summary>
    /// The jobs from the app's start to the camera: the prerequisites, the terms and sign-in (online and offline),
    /// the passcode on a later start, the company, and the side menu with sign-out.
    /// </summary>
    public class StartJobsTests : AppTest
    {
        private const string Company = "Harbour Books Ltd";

        public StartJobsTests(ITestOutputHelper log) : base(log)
        {
            AddCompany(Company);
        }

        /// <summary>
        /// Reads through DependencyService, so it uses whichever ISecureDataRepository the app
        /// registered. The tests treat null as "not stored".
        /// </summary>
        private static string Secure(SecureDataKey key) => DependencyService.Get<ISecureDataRepository>().RetrieveValue(key);

        [Fact]
        public void AcceptPrerequisites_OpensTheSignIn()
        {
            var screen = Start();
            Assert.Contains("(PreReqPage)", screen);
            Assert.Contains("\"Step 3\"", screen);

            screen = Do("tap OkButton");
            Assert.Contains("(SignInPage)", screen);
            // The button starts out disabled, which is why the later tests tap AcceptTerms before
            // SignIn.
            Assert.Contains("Button [SignIn] \"Sign in\" (disabled)", screen);
            Assert.Contains("(opened https://example.com/terms)", Do("tap Terms and conditions"));
        }

        [Fact]
        public void SignIn_OfflineShowsTheNotice_OnlineAfterTheTermsAsksForANewPasscode()
        {
            // Listening on port 0 makes the OS pick a free port. Stopping the listener leaves that
            // port closed, so a probe sent to it fails to connect and the app finds itself
            // offline.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            // The old probe URL is kept so that it can be put back once the offline half of the
            // test is done.
            var online = Environment.GetEnvironmentVariable("CONNECTIVITY_PROBE_URL");
            Environment.SetEnvironmentVariable("CONNECTIVITY_PROBE_URL", $"http://127.0.0.1:{port}/");
            // A probe that succeeded in the last 5 seconds (an earlier test's) is reused without asking again.
            Thread.Sleep(TimeSpan.FromSeconds(5.5));

            Start();
            Assert.Contains("(WebPageUnavailable)", Do("tap OkButton", "tap AcceptTerms", "tap SignIn"));
            Assert.Contains("(SignInPage)", Do("tap Back"));
            // The offline sign-in never finished, so no terms version was saved.
            Assert.Null(Secure(SecureDataKey.termsagreedversion));

            Environment.SetEnvironmentVariable("CONNECTIVITY_PROBE_URL", online);
            // Going back does not keep the terms acceptance: the button is disabled again, and the
            // terms have to be accepted a second time.
            Assert.Contains("Button [SignIn] \"Sign in\" (disabled)", Do("show"));
            var screen = Do("tap AcceptTerms", "tap SignIn");
            Assert.Contains("(PasscodePage)", screen);
            Assert.Contains("\"Set a 4-digit passcode\"", screen);
            // The terms version is saved only once an online sign-in succeeds.
            Assert.Equal("1.0.0", Secure(SecureDataKey.termsagreedversion));
        }

        [Fact]
        public void Passcode_IsEnteredOnTheNextStart_AndForgettingItSignsOut()
        {
            SignedInWithCompany();

            var screen = Start();
            Assert.Contains("(PasscodePage)", screen);
            Assert.Contains("\"Enter your 4-digit passcode\"", screen);
            Assert.Contains("(CompanySelectPage)", Passcode("1234"));

            Start();
            // Forgetting the passcode clears its hash, so the next start opens on sign-in instead
            // of the passcode page.
            Assert.Contains("(SignInPage)", Do("tap passCodeForget"));
            Assert.Null(Secure(SecureDataKey.passcodehash));
            Assert.Contains("(SignInPage)", Start());
        }

        [Fact]
        public void ChooseCompany_OpensTheCamera_AndKeepsTheChoice()
        {
            AddCompany("Northwind Cafe Ltd");
            SignIn();
            Passcode("1234");
            // The first entry sets the passcode and the second confirms it; only after that does
            // the company list appear.
            var screen = Passcode("1234");
            Assert.Contains("(CompanySelectPage)", screen);
            Assert.Contains(Company, screen);

            Assert.Contains("(CameraPage)", Do("tap Northwind Cafe Ltd"));
            // The cache is cleared so that the new ResourceService has to look the choice up
            // again. This shows that the choice outlasts the page that made it.
            ResourceService.ClearCachedState();
            Assert.Equal("Northwind Cafe Ltd", new ResourceService().SelectedCompany.Name);
        }

        [Fact]
        public void SideMenu_LeadsToEachPage_AndSignsOut()
        {
            SignedInWithCompany();
            var menu = Do("tap BurgerMenuButton");
            Assert.Contains("\"user@example.com\"", menu);
            Assert.Contains("1. Capture *", menu);

            // MenuList positions count from 1, in the order the menu text lists them: 2 is
            // activity, 3 refresh, 4 company choice, and 5 the help link.
            Assert.Contains("(opened https://example.com/help)", Do("pick MenuList 5"));
            Assert.Contains("(ActivityPage)", Do("pick MenuList 2"));
            Assert.Contains("(CameraPage)", Do("back"));
            Assert.Contains("(RefreshDataPage)", Do("tap BurgerMenuButton", "pick MenuList 3"));
            Assert.Contains("(CompanySelectPage)", Do("tap menu", "pick MenuList 4"));
            Assert.Contains("(CameraPage)", Do("pick CompanyName 1"));

            Assert.Contains("(SignInPage)", Do("tap BurgerMenuButton", "tap SignOutButton"));
            // Sign-out removes both the email and the passcode hash, which is why the following
            // start lands on sign-in.
            Assert.Null(Secure(SecureDataKey.emailaddress));
            Assert.Null(Secure(SecureDataKey.passcodehash));
            Assert.Contains("(SignInPage)", Start());
        }
    }
}
