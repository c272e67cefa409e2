/*
 * Copies nine fields of a user account from a JSON token into Values as text, in a fixed column
 * order from username to last failed login.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class UserDataRecord
    {
        public List<string> Values { get; set; }

        public UserDataRecord()
        {
            Values = new List<string>();
        }

        public void Fill(JToken token)
        {
            // Each key must be present, because a missing key gives a null token and ToString then
            // throws; a JSON null value becomes an empty string.
            Values.Add(token["username"].ToString());
            Values.Add(token["accountStatus"].ToString());
            Values.Add(token["role"].ToString());
            Values.Add(token["accessLevel"].ToString());
            Values.Add(token["firstName"].ToString());
            Values.Add(token["middleInitial"].ToString());
            Values.Add(token["lastName"].ToString());
            Values.Add(token["lastAccessDate"].ToString());
            Values.Add(token["lastFailedLogin"].ToString());
        }
    }
}
