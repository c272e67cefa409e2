using System;
using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks for the date before which data is archived and the folders for the archive and its
    /// backup.
    /// </summary>
    public class ArchiveDialogEventArgs : DialogEventArgs
    {
        public ArchiveDialogEventArgs() : base(true)
        {
        }

        public DateTime ArchiveStartDate { get; set; } = DateTime.Today;
        public string ArchivePath { get; set; }
        public string ArchiveBackupPath { get; set; }
    }
}
