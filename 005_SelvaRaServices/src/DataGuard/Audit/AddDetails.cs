/*
 * Holds two audit texts, a details note and the new value's text, both fixed once by the
 * constructor.
 */
namespace SelvaRa.Services.DataGuard.Audit
{
    public class AddDetails
    {
        public AddDetails(string details, string newValueText)
        {
            Details = details;
            NewValueText = newValueText;
        }

        public string Details { get; }

        public string NewValueText { get; }
    }
}
