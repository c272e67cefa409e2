/*
 * Dialog that lists the signatures from the event arguments, each wrapped in a SignatureVM, and
 * shows a single okay button.
 */
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Events;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data
{
    public class ViewSignaturesDialogVM : DialogViewModel
    {
        public string SourceName { get; }

        public IEnumerable<SignatureVM> Signatures { get; }

        public ViewSignaturesDialogVM(ViewSignaturesEventArgs args) : base(DsResources.Signatures)
        {
            // Select is deferred, so each enumeration of Signatures wraps the source signatures
            // anew.
            Signatures = args.Signatures.Select(signature => new SignatureVM(signature));

            // The source name comes from the first signature and stays null when there are none.
            this.SourceName = this.Signatures.FirstOrDefault()?.SourceName;

            this.AddStandardButtons(true, false, false, DsResources.btn_Okay);
        }
    }
}
