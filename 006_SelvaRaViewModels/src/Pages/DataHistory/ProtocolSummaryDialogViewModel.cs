/*
 * Builds the results summary dialog for one protocol result. The ProtocolSummaryFactory builds the
 * summary once at construction, and the dialog gets a single Close button.
 */
using SelvaRa.Localization;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Results;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    public class ProtocolSummaryDialogViewModel : DialogViewModel
    {
        public ProtocolSummaryDialogViewModel(ProtocolResult protocol) : base(DsResources.ResultsSummary, null)
        {
            ProtocolSummary = ProtocolSummaryFactory.Create(protocol, false);
            AddStandardButtons(true, false, false, DsResources.btn_Close, null, null);
        }

        public ProtocolSummary ProtocolSummary { get; }
    }
}
