/*
 * Immutable outcome of an activation: Success true means it succeeded, null means it was canceled,
 * and Error carries an optional message.
 */
namespace SelvaRa.Services.DataGuard
{
    public class ActivationResult
    {
        public ActivationResult(bool? success, string error)
        {
            Success = success;
            Error = error;
        }

        public static readonly ActivationResult Successful = new ActivationResult(true, null);
        public static readonly ActivationResult Canceled = new ActivationResult(null, null);

        public bool? Success { get; }
        public string Error { get; }
    }
}
