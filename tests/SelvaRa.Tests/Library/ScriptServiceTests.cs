using System;
using System.Diagnostics;
using System.IO;
using SelvaRa.Library.Sql;
using Xunit;

namespace SelvaRa.Tests.Library
{
    public class ScriptServiceTests
    {
        [Fact]
        public void SetDatabaseNameVariableReplacesTheValueOrAddsTheVariable()
        {
            var script = ":setvar DatabaseName \"hvdsdb\"\r\n:setvar DefaultFilePrefix \"hvdsdb\"\r\nGO";
            Assert.Equal(":setvar DatabaseName \"hvdsdb_archive\"\r\n:setvar DefaultFilePrefix \"hvdsdb\"\r\nGO",
                ScriptService.SetDatabaseNameVariableInScript(script, "hvdsdb_archive"));
            Assert.StartsWith(":setvar DatabaseName \"dpldb\"", ScriptService.SetDatabaseNameVariableInScript("SELECT 1", "dpldb"));
        }

        [Fact]
        public void UpdateSchemaRunsTheNewerScriptsInOrderAndStopsAtAFailure()
        {
            // A stand-in sqlcmd (a shell script) appends each script it is given to ran.txt and
            // fails for a script containing FAIL.
            if (Environment.OSVersion.Platform != PlatformID.Unix) return;

            using (var folder = new TempFile())
            {
                Directory.CreateDirectory(folder.Path);
                var sqlCmd = Path.Combine(folder.Path, "sqlcmd.exe");
                var ran = Path.Combine(folder.Path, "ran.txt");
                File.WriteAllText(sqlCmd, "#!/bin/sh\nwhile [ $# -gt 0 ]; do if [ \"$1\" = -i ]; then cat \"$2\" >> \"" + ran +
                    "\"; grep -q FAIL \"$2\" && exit 1; fi; shift; done\necho done\n");
                Process.Start("chmod", "+x \"" + sqlCmd + "\"").WaitForExit();
                Assert.Equal(sqlCmd, ScriptService.FindSqlCmdExe(folder.Path));

                var scripts = new[]
                {
                    new ScriptFile("v3.sql", new Version("0.3.0.0"), 3),
                    new ScriptFile("v1.sql", new Version("0.1.0.0"), 1),
                    new ScriptFile("v2.sql", new Version("0.2.0.0"), 2),
                    new ScriptFile("v4.sql", new Version("0.4.0.0"), 4),
                };
                foreach (var script in scripts)
                    File.WriteAllText(Path.Combine(folder.Path, script.FileName), $":setvar DatabaseName \"x\"\n-- {script.FileName}\n");

                var service = new ScriptService(sqlCmd, "localhost\\HVDSSERVER", null);
                Assert.True(service.UpdateSchema(folder.Path, new Version("0.1.0.0"), new Version("0.3.0.0"), scripts, true,
                    out var output, text => ScriptService.SetDatabaseNameVariableInScript(text, "hvdsdb")));

                Assert.Equal(":setvar DatabaseName \"hvdsdb\"\n-- v2.sql\n:setvar DatabaseName \"hvdsdb\"\n-- v3.sql\n", File.ReadAllText(ran));
                Assert.Contains("done", output);
                Assert.True(File.Exists(Path.Combine(folder.Path, "v3.log")));

                File.Delete(ran);
                File.AppendAllText(Path.Combine(folder.Path, "v2.sql"), "FAIL\n");
                Assert.False(service.UpdateSchema(folder.Path, new Version("0.1.0.0"), new Version("0.4.0.0"), scripts, false, out _));
                Assert.DoesNotContain("v3.sql", File.ReadAllText(ran));
                Assert.True(service.InstallSchema(folder.Path, scripts[0], false, out _));
            }
        }
    }
}
