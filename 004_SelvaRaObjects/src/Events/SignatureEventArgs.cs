using System.Threading;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Application;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks the signature dialog to authenticate a user for a request.
    /// </summary>
    public class SignatureEventArgs : DialogEventArgs
    {
        public SignatureEventArgs(SignatureRequest request, CancellationToken? cancellationToken = null) : base(true, cancellationToken)
        {
            Request = request;
        }

        public SignatureRequest Request { get; }
    }
}
