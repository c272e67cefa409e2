using SelvaRa.Objects.Data;

namespace SelvaRa.Services.Validation
{
    /// <summary>
    /// The name fields of a stored user that UserValidation checks new and edited users against.
    /// </summary>
    public class ValidationUser
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Domain { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public string FullName => User.GetFullName(FirstName, MiddleInitial, LastName);
    }
}
