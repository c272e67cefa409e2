/*
 * Builds a user list report with two tables. Users come from a JSON array, each element becoming
 * one UserDataRecord. Roles come from a list of string lists, each inner list becoming the values
 * of one UserRoleDataRecord. No date range applies, so the tertiary description is blank.
 */
namespace SelvaRa.Objects.Report
{
    using System.Collections.Generic;
    using SelvaRa.Localization;
    using Newtonsoft.Json.Linq;

    public class UserReportData : ReportDataBase
    {
        public List<string> TableHeaders { get; set; }
        public List<UserDataRecord> Records { get; set; }

        public List<string> UserRoleTableHeaders { get; set; }
        public List<UserRoleDataRecord> UserRoleRecords { get; set; }

        public UserReportData(ReportSettings settings) : base(settings)
        {
            TableHeaders = new List<string>();
            Records = new List<UserDataRecord>();

            UserRoleTableHeaders = new List<string>();
            UserRoleRecords = new List<UserRoleDataRecord>();
        }

        public void Fill(string json, List<List<string>> userRolesList)
        {
            // An empty JSON array is accepted, because nothing here reads its first or last
            // element; the user table simply has no rows.
            var jArray = JArray.Parse(json);

            FillHeaderFooter(ReportType.User);
            SecondaryDescription = DsResources.Report_UserList;
            TertiaryDescription = "";

            TableHeaders.AddRange(new List<string> {
                DsResources.UserID,
                DsResources.Status,
                DsResources.Role,
                DsResources.AccessLevel,
                DsResources.FirstName,
                DsResources.MiddleName,
                DsResources.LastName,
                DsResources.LastAccessDate,
                DsResources.LastFailedLogin,
            });

            // Columns 5 and 7 are first name and last name in the header order above. Header cells
            // get less left padding than body cells.
            Settings.Css = @"
                .table tbody td:nth-child(5),
                .table tbody td:nth-child(7)
                {
                    text-align: left;
                    padding-left: 10px;
                }

                .table thead th:nth-child(5),
                .table thead th:nth-child(7)
                {
                    text-align: left;
                    padding-left: 5px;
                }
            ";

            foreach (var jToken in jArray)
            {
                var record = new UserDataRecord();
                record.Fill(jToken);
                Records.Add(record);
            }

            UserRoleTableHeaders.AddRange(new List<string>
            {
                DsResources.Role,
                DsResources.Permissions,
            });

            // Each inner list is taken as one row as it is, with no check against the two role
            // table headers. A null userRolesList throws here.
            foreach (var userRoles in userRolesList)
            {
                var record = new UserRoleDataRecord();
                record.Values = userRoles;
                UserRoleRecords.Add(record);
            }
        }
    }
}
