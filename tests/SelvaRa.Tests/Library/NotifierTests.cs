using System;
using System.Collections.Generic;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Events;
using SelvaRa.ViewModels.Pages.Management;
using Xunit;

namespace SelvaRa.Tests.Library
{
    [Collection("LanguageManagerTests")]
    public class NotifierTests
    {
        [Fact]
        public void AFilePickedInTheRestoreDialogIsNotifiedWhileItsCachedCommandIsNot()
        {
            var vm = new RestoreDialogViewModel(new RestoreDialogEventArgs());
            var raised = new List<string>();
            vm.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            EventHandler<OpenFileDialogEventArgs> pick = (s, e) =>
            {
                if (s != vm) return;
                e.FileName = "backup.bak";
                e.DialogResult = true;
            };

            DialogEventBus.SelectFileRequested += pick;
            try
            {
                // The command is stored with NotifyType.None, the picked path with Internal.
                var browse = vm.BrowseRestorePathCommand;
                Assert.Empty(raised);
                browse.Execute(null);
            }
            finally
            {
                DialogEventBus.SelectFileRequested -= pick;
            }

            Assert.Equal(new[] { nameof(vm.RestoreFilePath) }, raised);
        }
    }
}
