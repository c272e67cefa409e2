/*
 * Joins one user level to one user role, keeping both IDs and their navigations.
 */
namespace SelvaRa.Objects.DataPro
{
    public class UserLevelRole
    {
        public int UserLevelRole_ID { get; set; }

        public int UserLevel { get; set; }

        public int UserRole { get; set; }

        public virtual UserLevel UserLevel1 { get; set; }

        public virtual UserRole UserRole1 { get; set; }
    }
}
