using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using SelvaRaDBInstaller;
using Xunit;

namespace SelvaRa.Tests.Installer
{
    public class InstallConfigTests
    {
        [Fact]
        public void EachKeyIsReadWhateverTheCaseOfTheArgument()
        {
            var config = new InstallConfig(new[]
            {
                "-installtype=2", "-sqlcmd=C:\\Tools\\sqlcmd.exe", "-Server=Host1", "-INSTANCE=HVDSSERVER", "-winauth=1",
                "-user=Admin", "-password=Pa=ss", "-version=1.1.5.0", "-haslocal=1", "-server=ignored",
            }, "exedir");

            Assert.Equal("2", config.InstallType);
            Assert.Equal("C:\\Tools\\sqlcmd.exe", config.SqlCmdPathArg);
            Assert.Equal("Host1", config.Server); // the first of two wins
            Assert.Equal("HVDSSERVER", config.Instance);
            Assert.Equal("1", config.UseWindowsAuthentication);
            Assert.Equal("Admin", config.Username);
            Assert.Equal("Pa=ss", new NetworkCredential(string.Empty, config.Password).Password);
            Assert.True(config.Password.IsReadOnly());
            Assert.Equal("1.1.5.0", config.Version);
            Assert.Equal("1", config.InstallLocal);
            Assert.Equal(Path.Combine("exedir", "SchemaScripts"), config.ScriptPath);
        }

        [Fact]
        public void MissingArgumentsGiveNullAndAnEmptyPassword()
        {
            var config = new InstallConfig(new[] { "SelvaRaDBInstaller.exe", "-burn.embedded" }, "exedir");

            Assert.Null(config.InstallType);
            Assert.Null(config.Server);
            Assert.Null(config.Instance);
            Assert.Null(config.Version);
            Assert.Null(config.Username);
            Assert.Equal(0, config.Password.Length);
            Assert.True(config.Password.IsReadOnly());
        }

        /// <summary>
        /// The installer ends the process on a missing required argument, so it runs in a child
        /// process (Mono's C# shell) that builds the installer the way Program.Main does.
        /// </summary>
        [Theory]
        [InlineData("-server=localhost -instance=HVDSSERVER", ExitCode.MissingTargetVersion)]
        [InlineData("-instance=HVDSSERVER -version=1.1.5.0", ExitCode.MissingServerName)]
        [InlineData("-server=localhost -version=1.1.5.0", ExitCode.MissingInstanceName)]
        public void AMissingRequiredArgumentEndsWithItsExitCode(string args, ExitCode expected)
        {
            // CodeBase, not Location: the test runner may load a shadow copy without the installer's libraries beside it.
            var exe = new Uri(typeof(InstallConfig).Assembly.CodeBase).LocalPath;
            var script = Path.Combine(Path.GetTempPath(), $"installer_{Guid.NewGuid():N}.cs");
            File.WriteAllText(script,
                $"var asm = System.Reflection.Assembly.LoadFrom(@\"{exe}\");\n" +
                $"var config = System.Activator.CreateInstance(asm.GetType(\"SelvaRaDBInstaller.InstallConfig\"), new object[] {{ \"{args}\".Split(' '), \".\" }});\n" +
                "System.Activator.CreateInstance(asm.GetType(\"SelvaRaDBInstaller.LocalInstaller\"), new object[] { null, config });\n" +
                "System.Environment.Exit(100);\n");
            try
            {
                using (var child = Process.Start(new ProcessStartInfo("csharp", $"\"{script}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    child.StandardOutput.ReadToEnd();
                    Assert.True(child.WaitForExit(120000));
                    Assert.Equal((int)expected, child.ExitCode);
                }
            }
            finally
            {
                File.Delete(script);
            }
        }
    }
}
