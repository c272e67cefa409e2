using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks for the backup file to restore and the folder where the current database is backed up
    /// first.
    /// </summary>
    public class RestoreDialogEventArgs : DialogEventArgs
    {
        public RestoreDialogEventArgs() : base(true)
        {
        }

        public string RestoreFilePath { get; set; }
        public string BackupPath { get; set; }
    }
}
