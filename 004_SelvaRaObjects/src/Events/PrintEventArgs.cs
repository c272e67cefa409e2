using System.Collections.Generic;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks for a report preview or a silent PDF, with extra buttons for the preview.
    /// </summary>
    public class PrintEventArgs : DialogEventArgs
    {
        public PrintEventArgs(ReportCriteria criteria, IEnumerable<ButtonContext> actions) : base(true)
        {
            Criteria = criteria;
            Actions = actions;
        }

        public ReportCriteria Criteria { get; }
        public IEnumerable<ButtonContext> Actions { get; }
    }
}
