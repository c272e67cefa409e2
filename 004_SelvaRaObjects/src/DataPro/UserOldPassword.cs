/*
 * Keeps a previous password of one user with its creation date, linked back to that user.
 */
namespace SelvaRa.Objects.DataPro
{
    public class UserOldPassword
    {
        public int Password_ID { get; set; }

        public int User_ID { get; set; }

        public System.DateTime CreatedDate { get; set; }

        public string Password { get; set; }

        public virtual User User { get; set; }
    }
}
