using System;
using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks for a time zone, starting from TimeZone; the dialog writes the choice back.
    /// </summary>
    public class TimeZoneDialogEventArgs : DialogEventArgs
    {
        public TimeZoneDialogEventArgs(TimeZoneInfo timeZone) : base(true)
        {
            TimeZone = timeZone;
        }

        public TimeZoneInfo TimeZone { get; set; }
    }
}
