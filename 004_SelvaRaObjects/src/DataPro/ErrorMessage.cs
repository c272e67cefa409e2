/*
 * Pairs a numeric error code with a description and a display message.
 */
namespace SelvaRa.Objects.DataPro
{
    public class ErrorMessage
    {
        public int ErrorCode { get; set; }
        public string Description { get; set; }
        public string Message { get; set; }
    }
}
