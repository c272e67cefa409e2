/*
 * Defines the data exchanged with a signature prompt: a request that lists one or more action
 * options, each pairing an action type with the permissions it needs, plus display and comment
 * flags. The single-action constructors wrap their arguments into a one-element option list and
 * hand it to the list constructor. That constructor also takes the comment requirement from the
 * active settings. The outcome is attached to the request's Response as an immutable record of the
 * chosen option, signer, reason and comments.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Application
{
    public class SignatureRequest
    {
        public SignatureRequest(SignatureActionType action, IEnumerable<Permission> requiredPermissions)
            : this(new List<SignatureActionOption> { new SignatureActionOption(action, requiredPermissions) })
        {
        }

        /// <summary>
        /// The cast makes this call bind to the IEnumerable overload; with the bare array it would
        /// resolve to this same params constructor.
        /// </summary>
        public SignatureRequest(SignatureActionType action, params Permission[] requiredPermissions)
            : this(action, (IEnumerable<Permission>)requiredPermissions)
        {
        }

        public SignatureRequest(IEnumerable<SignatureActionOption> actionOptions)
        {
            Actions = actionOptions;
            // Read from the settings singleton once, at construction, so later settings changes do
            // not reach an existing request, though callers can still override the value.
            RequireComment = ActiveSettings.Instance.IsCommentRequired;
        }

        public string DialogTitle { get; set; } = DsResources.SignatureRequired;

        public string RequestTitle { get; set; } = DsResources.Signature;

        public IEnumerable<SignatureActionOption> Actions { get; }

        public bool ShowActionAndPermissions { get; set; } = true;

        public bool IgnoreExpiredPassword { get; set; }

        public User RequiredSigner { get; set; }

        public SignatureWorkflowStatus WorkflowStatus { get; set; }

        public bool EnableCustomReason { get; set; }

        public bool AllowComment { get; set; } = true;

        public bool RequireComment { get; set; }

        public bool ShowHelp { get; set; }

        public SignatureResponse Response { get; set; }

        public Func<User, bool> ValidateUserFunc { get; set; }
    }

    public class SignatureResponse
    {
        public SignatureResponse(SignatureActionOption selectedAction, User signer, string customReason, string comments)
        {
            SelectedAction = selectedAction;
            Signer = signer;
            CustomReason = customReason;
            Comments = comments;
        }

        public SignatureActionOption SelectedAction { get; }
        public User Signer { get; }
        public string CustomReason { get; }
        public string Comments { get; }
    }

    public class SignatureActionOption
    {
        public SignatureActionOption(SignatureActionType action, IEnumerable<Permission> requiredPermissions)
        {
            Action = action;
            RequiredPermissions = requiredPermissions;
        }

        /// <summary>
        /// Gives the same result as the IEnumerable overload; the passed array is stored directly
        /// as the permission sequence.
        /// </summary>
        public SignatureActionOption(SignatureActionType reason, params Permission[] requiredPermissions)
        {
            Action = reason;
            RequiredPermissions = requiredPermissions;
        }

        public SignatureActionType Action { get; }

        public IEnumerable<Permission> RequiredPermissions { get; }
    }
}
