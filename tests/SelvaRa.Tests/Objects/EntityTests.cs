using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Results;
using Xunit;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
using ProtocolType = SelvaRa.Objects.Data.Constants.ProtocolType;
using SampleType = SelvaRa.Objects.Data.Constants.SampleType;

namespace SelvaRa.Tests.Objects
{
    public class EntityTests
    {
        [Fact]
        public void M500VialFillsOneSampleResultPerRepWithRejectsFirst()
        {
            var record = new M500VialRecord { SampleName = "Std", Reps = 3, Rejects = 1, VialPosition = 4, SampleTypeId = (int)SampleType.Standard };
            record.StartedDate = new DateTimeOffset(2021, 5, 17, 14, 0, 0, TimeSpan.Zero);
            record.Fill(M500FieldType.RepTime, new List<string> { "20210517143000", "bad", "20210517143200" }, null);
            record.Fill(M500FieldType.TOC, new List<string> { "500", "<0.03", "505" }, new List<string> { "502.5", "3.5", "0.7" });
            record.Fill(M500FieldType.Temp, new List<string> { "25.1", "0", "25.3" }, null);

            var vial = new VialResult { VialResultExt = new VialResultExt() };
            vial.Fill(AnalyzerType.M500, record, TimeZoneInfo.Utc);

            var samples = vial.SampleResults.OrderBy(p => p.RepeatNum).ToList();
            Assert.Equal(new[] { 1, 2, 3 }, samples.Select(p => (int)p.RepeatNum));
            Assert.Equal(new[] { true, false, false }, samples.Select(p => p.IsReject == true));
            Assert.Equal(500m, samples[0].TOC);
            Assert.True(samples[1].TOC < 0);
            Assert.Null(samples[1].Temp);
            Assert.Equal(25.3m, samples[2].Temp);
            Assert.Equal(new DateTimeOffset(2021, 5, 17, 14, 32, 0, TimeSpan.Zero), samples[2].Timestamp);
            Assert.Equal(record.StartedDate.Value.ToUnixTimeSeconds(), vial.ImportKey);
            Assert.Equal(SampleType.Standard, vial.SampleTypeEnum);
            Assert.Equal((short)4, vial.VialResultExt.VialPosition);
        }

        [Fact]
        public void UserHasOnlyTheRolesPermissions()
        {
            var role = new UserRole();
            role.UserRolePermissions.Add(new UserRolePermission { PermissionTypeId = (int)Permission.AddUser });
            var user = new User { UserRole = role, FirstName = "Ann", MiddleInitial = " ", LastName = "Lee" };

            Assert.True(user.HasPermission(Permission.AddUser));
            Assert.False(user.HasPermission(Permission.ManageRoles));
            Assert.Equal("Ann Lee", user.FullName);
        }

        static ProtocolResult Protocol(AnalyzerType analyzer, ProtocolType type, bool? passed) => new ProtocolResult
        {
            Name = "TOC Verification",
            ProtocolTypeId = (int)type,
            Analyzer = new Analyzer { AnalyzerTypeId = (int)analyzer },
            ProtocolResultExt = passed.HasValue ? new ProtocolResultExt { Passed = passed } : null
        };

        [Fact]
        public void ProtocolSummaryShowsPassOrFailByAnalyzerAndType()
        {
            var passed = ProtocolSummaryFactory.Create(Protocol(AnalyzerType.M9, ProtocolType.Verification, true), false);
            Assert.IsType<M9ProtocolSummary>(passed);
            Assert.True(passed.ShowPassFailResult);
            Assert.Equal(DpResources.General_Passed, passed.PassFail);

            var calibration = ProtocolSummaryFactory.Create(Protocol(AnalyzerType.M9e, ProtocolType.Calibration, false), false);
            Assert.Equal(DpResources.RunProtocolInfo_lblCalFailed, calibration.PassFail);

            var unknown = ProtocolSummaryFactory.Create(Protocol(AnalyzerType.M9, ProtocolType.User, null), false);
            Assert.False(unknown.ShowPassFailResult);

            var generic = ProtocolSummaryFactory.Create(Protocol(AnalyzerType.CheckPoint, ProtocolType.User, true), false);
            Assert.Equal(typeof(ProtocolSummary), generic.GetType());
            Assert.False(generic.ShowPassFailResult);
            Assert.True(generic.ShowRawResults);
        }
    }
}
