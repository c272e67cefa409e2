using System.Collections.Generic;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Data;

namespace SelvaRa.Objects.Events
{
    public class ViewSignaturesEventArgs : DialogEventArgs
    {
        public ViewSignaturesEventArgs(IEnumerable<Signature> signatures) : base(true)
        {
            Signatures = signatures;
        }

        public IEnumerable<Signature> Signatures { get; }
    }
}
