using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.Validation;
using SelvaRa.ViewModels.Pages.DataGuard;
using Xunit;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// The built-in roles 1-3 and the super user's role -1: the rows the schema scripts seed, the permissions the role dialog
    /// offers for the supervisor and the operator, and the dependencies a role is checked for.
    /// </summary>
    public class RoleSeedTests
    {
        /// <summary>
        /// The permissions a whitelist of the role dialog lets through, as its constructor offers
        /// them; the dialog itself is not built, since its constructor reads the roles from the server.
        /// </summary>
        static Permission[] Offered(string whitelist)
        {
            var vm = FormatterServices.GetUninitializedObject(typeof(EditUserRoleDialogVM));
            var method = typeof(EditUserRoleDialogVM).GetMethod(whitelist, BindingFlags.Instance | BindingFlags.NonPublic);
            return Enum.GetValues(typeof(Permission)).Cast<Permission>().Where(p => (bool)method.Invoke(vm, new object[] { p })).ToArray();
        }

        static readonly Permission[] Supervisor = Offered("IsAvaliableSupervisorPermission");
        static readonly Permission[] Operator = Offered("IsAvaliableOperatorPermission");

        [Theory]
        [InlineData("SelvaRaDB_Create.sql")]
        [InlineData("SelvaRaDB_Update_v01.00.009.sql")]
        public void TheScriptsSeedTheSystemConfigAndTheBuiltInRolesWithTheirPermissions(string script)
        {
            var text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SchemaScripts", script));
            Assert.Matches(@"IF NOT EXISTS \(SELECT 1 FROM \[dbo\]\.\[SystemConfig\]\)\s+INSERT INTO \[dbo\]\.\[SystemConfig\] \(\[AuthenticationMode\]\) VALUES \(0\);", text);
            Assert.Contains("INSERT INTO [dbo].[UserRole] ([UserRoleId], [Description]) SELECT v.[Id], v.[Description] FROM (VALUES (-1, N'Super User'), (1, N'Administrator'), (2, N'Supervisor'), (3, N'Operator'))", text);
            Assert.Contains("VALUES (-1, -1, N'GALVIREX',", text);

            var values = Regex.Match(text, @"INSERT INTO \[dbo\]\.\[UserRolePermission\] .*? FROM \(VALUES (.*?)\) v ").Groups[1].Value;
            var seeded = Regex.Matches(values, @"\((-?\d+), (\d+)\)").Cast<Match>()
                .ToLookup(m => int.Parse(m.Groups[1].Value), m => (Permission)int.Parse(m.Groups[2].Value));
            Assert.Equal(new[] { -1, 1, 2, 3 }, seeded.Select(g => g.Key));
            var every = Enum.GetValues(typeof(Permission)).Cast<Permission>().Where(p => p != Permission.None).ToArray();
            Assert.Equal(every, seeded[-1].ToArray());
            Assert.Equal(every, seeded[1].ToArray());
            // Roles 2 and 3 hold exactly what the dialog offers them, so none is dropped when edited.
            Assert.Equal(Supervisor, seeded[2].ToArray());
            Assert.Equal(Operator, seeded[3].ToArray());
            foreach (var role in seeded)
            {
                Assert.True(UserRoleValidation.ValidateRolePermissions(role, out _));
            }
        }

        [Fact]
        public void TheSupervisorViewsPrintsExportsAndSignsAndTheOperatorLacksSigningAndCreatingReports()
        {
            Assert.Empty(new[] { Permission.ViewUserResultHistory, Permission.PrintCalibrationHistory, Permission.ExportValidationHistory, Permission.SignVerification,
                Permission.SignUserResultReports, Permission.ImportDataFile, Permission.LoadArchiveFile, Permission.CustomizeUserLocale }.Except(Supervisor));
            Assert.DoesNotContain(Supervisor, p => p.ToString().StartsWith("Manage") || p.ToString().StartsWith("SetDefault")
                || p.ToString().EndsWith("Database") || p == Permission.AddUser || p == Permission.ActivateFeatures);
            Assert.Equal(new[] { Permission.SignUserProtocol, Permission.SignCalibration, Permission.SignValidation, Permission.SignVerification,
                Permission.CreateUserResultReports, Permission.SignUserResultReports }, Supervisor.Except(Operator).ToArray());
            Assert.Empty(Operator.Except(Supervisor));
        }

        [Fact]
        public void ARoleNeedsOnlyTheViewBehindWhatItPrintsExportsOrSigns()
        {
            Assert.True(UserRoleValidation.ValidateRolePermissions(new[] { Permission.SetDefaultLocale, Permission.ChangeUserPassword,
                Permission.ManageAnalyzerLocations, Permission.RestoreDatabase }, out var errors));
            Assert.Empty(errors);

            Assert.False(UserRoleValidation.ValidateRolePermissions(new[] { Permission.ExportUserResultHistory, Permission.PrintArchiveData }, out errors));
            Assert.Equal(2, errors.Count());
        }
    }
}
