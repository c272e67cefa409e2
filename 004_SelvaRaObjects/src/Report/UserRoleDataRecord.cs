/*
 * Carries one row of user role cells as strings, and nothing here fills Values, which starts
 * empty.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class UserRoleDataRecord
    {
        public List<string> Values { get; set; }

        public UserRoleDataRecord()
        {
            Values = new List<string>();
        }
    }
}
