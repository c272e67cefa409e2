/*
 * Builds user audit text, turning role ids, status codes and access-level codes into display
 * names. The access-level item list is not read from the User entity. The extra GetAudits overload
 * stores it in a field before the base dispatch runs, and both HasChanges and
 * GetEditPropertyDetails read that field. Only role, status and access-level changes produce
 * property details, and deleting a user is refused with an exception.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;
using SelvaRa.Services.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace SelvaRa.Services.DataGuard.Audit
{
    public class UserAuditFactory : DsAuditFactory<User>
    {
        /// <summary>
        /// Set only by the GetAudits overload below. Calling the inherited GetAudits directly
        /// leaves it null or holding an earlier call's items, which the access-level checks would
        /// then read.
        /// </summary>
        private IEnumerable<UserAccessLevelItem> _accessLevelItems;

        public IEnumerable<AppAudit> GetAudits(DbEntityEntry<User> entry, IEnumerable<UserAccessLevelItem> items, User signer, string comments, DateTimeOffset? timestamp = null)
        {
            _accessLevelItems = items;

            return base.GetAudits(entry, signer, comments, timestamp);
        }

        protected override AddDetails GetAddDetails(User entity)
        {
            var props = new List<string>
            {
                AuditUtil.AttachLabel(DsResources.UserID, entity.UserName),
                AuditUtil.AttachLabel(DsResources.Role, GetUserRoleName(entity.UserRoleId))
            };

            var container = AuditUtil.CombineProperties(props);

            return new AddDetails(entity.FullName, container);
        }

        protected override string GetDeleteDetails(User entity)
        {
            return entity.FullName;
        }

        protected override EditDetails GetEditDetails(User entity)
        {
            return new EditDetails(entity.FullName, true);
        }

        /// <summary>
        /// Any property other than the three cases below returns null and is dropped from the diff.
        /// </summary>
        protected override EditPropertyDetails GetEditPropertyDetails(User entity, string propertyName, object oldValue, object newValue)
        {
            EditPropertyDetails details = null;

            switch (propertyName)
            {
                case "UserRoleId":
                    // Both ids go through GetUserRoleName, so the record shows role descriptions
                    // instead of numbers.
                    var oldRoleName = GetUserRoleName((int) oldValue);
                    var newRoleName = GetUserRoleName((int) newValue);

                    details = new EditPropertyDetails(DsResources.Role, oldRoleName, newRoleName);
                    break;

                case "Status":
                    var oldStatusName = GetStatusName(oldValue);
                    var newStatusName = GetStatusName(newValue);

                    details = new EditPropertyDetails(DsResources.Status, oldStatusName, newStatusName);
                    break;

                case "AccessLevelType":
                    var oldAccessName = GetAccessLevelName(oldValue);
                    var newAccessName = GetAccessLevelName(newValue);

                    // Testing the AccessLevelType is different is enough to know we're showing the access level
                    // settings changed. If they're the same however, we need to see if the item list changed
                    if (!Equals(oldAccessName, newAccessName))
                    {
                        // Display the old/new access level name and everything now in our list
                        var addedItems = _accessLevelItems
                            .Where(p => !p.IsMarkedForDeletion)
                            .Select(p => UserAccessLevelService.GetItemOptionDescription(entity.AccessLevelTypeEnum, p));

                        // Example: moving from level A to level B with items X and Y not marked
                        // for deletion gives old text "A" and new text "B - [X, Y]" under one
                        // AccessLevel label.
                        newAccessName = newAccessName + " - [" + String.Join(", ", addedItems) + "]";

                        details = new EditPropertyDetails(DsResources.AccessLevel, oldAccessName, newAccessName);
                    }
                    else
                    {
                        // With the level unchanged, each side gets its own label naming the level,
                        // and a side with nothing to report keeps a null label and value. Removing
                        // only X gives an old label of the AccessLevel text plus "(A)", an old
                        // value of the Audit_Removed text plus ": [X]", and a null new side.
                        string removedLabel = null;
                        string addedLabel = null;

                        // We removed items from the list
                        var removedItems = _accessLevelItems.Where(p => p.IsMarkedForDeletion).Select(p => UserAccessLevelService.GetItemOptionDescription(entity.AccessLevelTypeEnum, p));
                        if (removedItems.Any())
                        {
                            removedLabel = $"{DsResources.AccessLevel} ({oldAccessName})";
                            oldAccessName = DsResources.Audit_Removed + ": [" + String.Join(", ", removedItems) + "]";
                        }
                        else
                        {
                            oldAccessName = null;
                        }

                        // We added items to the list
                        var addedItems = _accessLevelItems.Where(p => p.IsNew).Select(p => UserAccessLevelService.GetItemOptionDescription(entity.AccessLevelTypeEnum, p));
                        if (addedItems.Any())
                        {
                            addedLabel = $"{DsResources.AccessLevel} ({newAccessName})";
                            newAccessName = DsResources.Audit_Added + ": [" + String.Join(", ", addedItems) + "]";
                        }
                        else
                        {
                            newAccessName = null;
                        }

                        details = new EditPropertyDetails(removedLabel, addedLabel, oldAccessName, newAccessName);
                    }
                    break;
            }

            return details;
        }

        /// <summary>
        /// AccessLevelType counts as changed when the level differs or, failing that, when any
        /// stored item is new or marked for deletion. This lets item-only edits reach the else
        /// branch of GetEditPropertyDetails.
        /// </summary>
        protected override bool HasChanges(DbEntityEntry<User> entry, string propertyName, object oldValue, object newValue)
        {
            // Look for any changes including item additions and removals
            if (propertyName == "AccessLevelType")
            {
                if (base.HasChanges(entry, propertyName, oldValue, newValue))
                {
                    return true;
                }
                else
                {
                    return _accessLevelItems.Any(p => p.IsNew || p.IsMarkedForDeletion);
                }
            }

            return base.HasChanges(entry, propertyName, oldValue, newValue);
        }

        protected override DsAuditEvent GetAddEvent()
        {
            return DsAuditEvent.AddUser;
        }

        protected override DsAuditEvent GetEditEvent()
        {
            return DsAuditEvent.EditUser;
        }

        /// <summary>
        /// A Deleted user entry fails here in GetDeleteAudit, before GetDeleteDetails is reached.
        /// </summary>
        protected override DsAuditEvent GetDeleteEvent()
        {
            throw new InvalidOperationException("Cannot delete users.");
        }

        private string GetStatusName(object value)
        {
            // Convert.ToInt32 accepts whichever numeric type the entry holds before the cast to
            // AccountStatus.
            var status = (AccountStatus) Convert.ToInt32(value);
            return EnumNames.GetName(status);
        }

        private string GetUserRoleName(int userRoleId)
        {
            // Each call loads the role by id, so a role change costs two lookups.
            var role = UserRoleDataService.Fetch(userRoleId);
            return role.Description;
        }

        private string GetAccessLevelName(object value)
        {
            var status = (AccessLevelType) Convert.ToInt32(value);
            return EnumNames.GetName(status);
        }
    }
}
