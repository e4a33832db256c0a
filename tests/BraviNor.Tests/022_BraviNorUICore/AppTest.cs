using System;
using System.IO;
using System.Linq;
using AppHost;
using BraviNor.Tests.Part018;
using Xunit;
using Xunit.Abstractions;

namespace BraviNor.Tests.Part022
{
    /// <summary>
    /// A test that drives the app as a user does: MainApp started by AppHost's MainActivity on the Xamarin.Forms
    /// platform stand-ins and worked through AppHost's touch screen, on a company in a Graph tenant of its own.
    /// Forms, DependencyService and MessagingCenter are process-wide, so these run in the non-parallel collection.
    /// </summary>
    [Collection("Local storage")]
    public abstract class AppTest : RemoteTest, IDisposable
    {
        protected Screen Screen;

        private readonly ITestOutputHelper _log;

        protected AppTest(ITestOutputHelper log)
        {
            _log = log;
            Environment.SetEnvironmentVariable("SIGNIN_USER", "user@example.com");
            Environment.SetEnvironmentVariable("CONNECTIVITY_PROBE_URL", Environment.GetEnvironmentVariable("BASE_SCHEMA_URI"));
            var image = Path.Combine(DataFolder, "receipt.jpg");
            Directory.CreateDirectory(DataFolder);
            File.WriteAllBytes(image, Receipt());
            Environment.SetEnvironmentVariable("CAMERA_IMAGE", image);
            Environment.SetEnvironmentVariable("LIBRARY_IMAGE", image);
        }

        public new void Dispose()
        {
            Screen?.Dispose();
            base.Dispose();
        }

        /// <summary>Starts the app as the device does (a screen at a time) and gives the first page.</summary>
        protected string Start()
        {
            Screen?.Dispose();
            Screen = MainActivity.Start();
            var shown = Screen.Show();
            _log.WriteLine(shown);
            return shown;
        }

        /// <summary>Runs the commands in turn and gives the screen after the last.</summary>
        protected string Do(params string[] commands)
        {
            var screen = "";
            foreach (var command in commands)
                _log.WriteLine($"> {command}{Environment.NewLine}{screen = Screen.Do(command)}");
            return screen;
        }

        protected string Passcode(string digits) => Do(digits.Select(d => "tap passCode" + d).ToArray());

        /// <summary>From a fresh start: the prerequisites, the terms and the sign-in; gives the passcode page.</summary>
        protected string SignIn()
        {
            Assert.Contains("(PreReqPage)", Start());
            return Do("tap OkButton", "tap AcceptTerms", "tap SignIn");
        }

        /// <summary>Signs in, sets the passcode 1234 and chooses the first company; gives the camera page.</summary>
        protected string SignedInWithCompany()
        {
            SignIn();
            Passcode("1234");
            Passcode("1234");
            return Do("pick CompanyName 1");
        }
    }
}
