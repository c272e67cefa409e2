using Xunit;

namespace SelvaRa.Tests.App
{
    /// <summary>
    /// The steps of the app's start that run without WPF.
    /// </summary>
    public class AppStartTests
    {
        [Fact]
        public void WithoutTheBundledCredentialsTheStartFindsNoDatabase()
        {
            // SqlCredentials.bin is not shipped here, so the credentials step fails and the start
            // stops at the connection, as App does with ExitCode.NoDatabaseConnection.
            Assert.Null(typeof(AppStart).Assembly.GetManifestResourceStream(AppStart.CredentialsResource));
            Assert.False(AppStart.ConnectDatabase());
        }
    }
}
