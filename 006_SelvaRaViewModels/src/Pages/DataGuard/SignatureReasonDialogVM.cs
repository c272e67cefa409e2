/*
 * Dialog that asks for a signature reason, checks it and writes it back into the event args when
 * accepted. The args supply the title and any starting reason. Each change to CustomReason reruns
 * validation, and the resulting errors, through HasErrors, decide whether accept is allowed.
 */
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Events;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class SignatureReasonDialogVM : DialogViewModel
    {
        public const int MAX_REASON_LENGTH = 25;
        public const int MIN_REASON_LENGTH = 1;

        private SignatureReasonDialogEventArgs _args;



        public SignatureReasonDialogVM(SignatureReasonDialogEventArgs args) : base(args.Title)
        {
            AddStandardButtons(true, true, false, null, null, null);
            _args = args;

            // Assigning the property already runs validation, so only the null case needs the
            // explicit call, which gives the dialog its error state from the start.
            if (_args.Reason != null)
            {
                CustomReason = _args.Reason;
            }
            else
            {
                ValidateCustomReason();
            }
        }

        public string CustomReason
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value);
                ValidateCustomReason();
            }
        }



        private void ValidateCustomReason()
        {
            string errors = null;

            StringValidation.ValidateLength(CustomReason, MIN_REASON_LENGTH, MAX_REASON_LENGTH, out string lengthError, DsResources.CustomReason);
            errors += lengthError;

            // Commas are refused in the reason.
            StringValidation.ValidateInvalidCharacters(CustomReason, ",", out string invalidCharacterError);
            // A newline goes between the two messages only when both exist; appending a null
            // string adds nothing, so a single message stays as is.
            if(lengthError != null && invalidCharacterError != null)
            {
                errors += "\n";
            }
            errors += invalidCharacterError;

            SetErrors(errors, nameof(CustomReason));
        }



        public override bool CanAccept()
        {
            return !HasErrors;
        }

        protected override void OnAccept()
        {
            // The caller reads the chosen reason from the same args object it passed in, so this
            // must happen before closing with a true result.
            _args.Reason = CustomReason;
            Close(true);
        }
    }
}
