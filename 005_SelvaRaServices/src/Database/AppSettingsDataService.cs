using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Events;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.DataGuard;
using SelvaRa.Services.DataGuard.Audit;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace SelvaRa.Services.Database
{
    /// <summary>
    /// Persists and loads settings rows for three scopes: one per PC, one per user, and a single
    /// default row. Settings are stored as version 1 JSON, with the logo and the PDF/Excel password
    /// bytes kept in separate columns.
    /// </summary>
    public static class AppSettingsDataService
    {
        /// <summary>
        /// Saves the specified local settings.
        /// </summary>
        /// <param name="pcId">The identifier of the PC to save the settings for.</param>
        /// <param name="settings">The settings to save.</param>
        /// <param name="signer">The signer of the settings.</param>
        /// <param name="comments">The a comment to describe what changes were made.</param>
        /// <returns><i>true</i> if the settings were saved successfully; otherwise, <i>false</i>.</returns>
        public static bool SaveLocalSettings(string pcId, AppSettings settings, User signer, string comments)
        {
            return SaveSettings(AppSettingsSource.LocalPc, settings, signer, comments, pcId);
        }

        /// <summary>
        /// Saves the specified user settings.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="settings">The settings to save.</param>
        /// <param name="signer">The signer of the settings.</param>
        /// <param name="comments">The a comment to describe what changes were made.</param>
        /// <returns><i>true</i> if the settings were saved successfully; otherwise, <i>false</i>.</returns>
        public static bool SaveUserSettings(User user, AppSettings settings, User signer, string comments)
        {
            return SaveSettings(AppSettingsSource.User, settings, signer, comments, user: user);
        }

        /// <summary>
        /// Saves the specified application default settings.
        /// </summary>
        /// <param name="settings">The settings to save.</param>
        /// <param name="signer">The signer of the settings.</param>
        /// <param name="comments">The a comment to describe what changes were made.</param>
        /// <returns><i>true</i> if the settings were saved successfully; otherwise, <i>false</i>.</returns>
        public static bool SaveDefaultSettings(AppSettings settings, User signer, string comments)
        {
            return SaveSettings(AppSettingsSource.Default, settings, signer, comments);
        }

        /// <summary>
        /// Saves the specified settings.
        /// </summary>
        /// <param name="source">The source of the settings (i.e. local, user, default).</param>
        /// <param name="settings">The settings to save.</param>
        /// <param name="signer">The signer of the settings.</param>
        /// <param name="comments">The comment about the changes made.</param>
        /// <param name="pcId">The identifier of the PC (used for local settings only).</param>
        /// <param name="user">The user whose setting is being updated (used for user settings only).</param>
        /// <returns><i>true</i> if the settings are saved successfully; otherwise, <i>false</i>.</returns>
        private static bool SaveSettings(AppSettingsSource source, AppSettings settings, User signer, string comments, string pcId = null, User user = null)
        {
            // One timestamp is taken before any work so every password audit written by this save
            // carries the same time.
            var timestamp = DateTimeOffset.Now;
            IAppSettings appSetting = null;

            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, false, true, true))
                {
                    var userId = user?.UserId;

                    switch (source)
                    {
                        case AppSettingsSource.User:
                            // An unsaved entity stands in when no row exists yet. The IsNew check
                            // further down decides whether it gets added to the context.
                            appSetting = context.UserAppSettings.Include("CompanyLogo").SingleOrDefault(p => p.UserId == userId) ?? new UserAppSetting();
                            break;
                        case AppSettingsSource.LocalPc:
                            appSetting = context.LocalPcAppSettings.Include("CompanyLogo").SingleOrDefault(p => p.PcId == pcId) ?? new LocalPcAppSetting();
                            break;
                        case AppSettingsSource.Default:
                            // SingleOrDefault without a filter assumes the default table holds at
                            // most one row. A second row makes this throw.
                            appSetting = context.DefaultAppSettings.Include("CompanyLogo").SingleOrDefault() ?? new DefaultAppSetting();
                            break;
                        default:
                            // An unknown source returns false before anything is read or written.
                            return false;
                    }

                    // The stored JSON is read only to build the before-and-after audits. An empty
                    // or missing value yields a fresh AppSettings, so a first save audits against
                    // defaults.
                    var oldSettings = DeserializeSettings(1, appSetting.Settings);
                    appSetting.Version = 1;
                    // The version must match the value DeserializeSettings accepts. Any other
                    // version makes later reads throw.
                    appSetting.Settings = JsonConvert.SerializeObject(settings);

                    var auditFactory = new AppSettingsAuditFactory();
                    // Audits are computed before the password columns are overwritten, because the
                    // password helper appends its own audit entries to this same list.
                    var audits = auditFactory.GetAudits(oldSettings, settings, false, signer, comments, user?.FullName, null);
                    if (appSetting.CompanyLogo == null)
                    {
                        // The logo row is created on demand so the image bytes below always have a
                        // place to go.
                        appSetting.CompanyLogo = new Image();
                    }

                    // ReportHeader must not be null here. A NullReferenceException is not caught
                    // by the SqlException handler.
                    appSetting.CompanyLogo.ImageBytes = settings.ReportHeader.CompanyLogo;
                    var newPdfPassword = settings.PdfPassword;
                    var newExcelPassword = settings.ExcelPassword;

                    // Each call returns the value to keep and, when that value differs by
                    // reference from what was stored, adds a password-changed audit naming only
                    // the property and never the bytes.
                    appSetting.PdfPassword = GetSettingsPasswordBytes(appSetting.PdfPassword, newPdfPassword, settings.HasPdfPassword, DsResources.Settings_PdfPassword, audits);
                    appSetting.ExcelPassword = GetSettingsPasswordBytes(appSetting.ExcelPassword, newExcelPassword, settings.HasExcelPassword, DsResources.Settings_ExcelPassword, audits);

                    // Update the password on the entity so it can be saved. Store null if no password set.
                    appSetting.PdfPassword = settings.HasPdfPassword ? newPdfPassword ?? appSetting.PdfPassword : null;
                    // This overrides the helper's result. When a password is enabled, a null new
                    // value keeps the stored bytes; when disabled, null is stored.
                    appSetting.ExcelPassword = settings.HasExcelPassword ? newExcelPassword ?? appSetting.ExcelPassword : null;

                    // Only entities created above need a key and an Add call. Loaded rows are
                    // already tracked, so SaveChanges updates them.
                    if (appSetting.IsNew)
                    {
                        switch (source)
                        {
                            case AppSettingsSource.User:
                                ((UserAppSetting)appSetting).UserId = userId.Value;
                                context.UserAppSettings.Add((UserAppSetting)appSetting);
                                break;
                            case AppSettingsSource.LocalPc:
                                ((LocalPcAppSetting)appSetting).PcId = pcId;
                                context.LocalPcAppSettings.Add((LocalPcAppSetting)appSetting);
                                break;
                            case AppSettingsSource.Default:
                                ((DefaultAppSetting)appSetting).DefaultAppSettingId = 1;
                                context.DefaultAppSettings.Add((DefaultAppSetting)appSetting);
                                break;
                        }
                    }

                    // The audits are saved in the same SaveChanges as the settings, so both are
                    // committed or neither is.
                    context.AppAudits.AddRange(audits);
                    context.SaveChanges();
                    // The settings-updated event fires after every successful save. The
                    // audit-trail event fires only when at least one audit was produced.
                    EventBus.OnDisplaySettingsUpdated();
                    if (audits.Any())
                    {
                        EventBus.OnDsAuditTrailUpdated();
                    }

                    return true;
                }
            }
            catch (Exception ex) when (ex is System.Data.SqlClient.SqlException || ex.GetBaseException() is System.Data.SqlClient.SqlException)
            {
                // The setting may still be null if the context failed to open, so the type name
                // falls back to a fixed label.
                var typeName = appSetting?.GetType().ToString() ?? "Unknown";
                AppErrorDataService.LogAddOrUpdateError(typeName);
                Log.Error(null, $"Failed to save {source} app settings", ex);
            }

            // Only SQL errors are turned into false. Any other exception reaches the caller.
            return false;

            // This local function captures signer, user, comments and timestamp from the enclosing
            // save. When a password is set, the property name is recorded as the new value; when
            // it is cleared, it is recorded as the old value.
            byte[] GetSettingsPasswordBytes(byte[] oldPassword, byte[] newPassword, bool hasPassword, string propertyName, List<AppAudit> auditList)
            {
                var updated = GetUpdatedPasswordBytes(oldPassword, newPassword, hasPassword);
                // This is a reference comparison. Because GetUpdatedPasswordBytes hands back the
                // current array when the bytes match, identical content never produces an audit.
                if (oldPassword != updated)
                {
                    var oldValue = updated == null ? propertyName : null;
                    var newValue = updated != null ? propertyName : null;
                    auditList.Add(DsAuditTrail.Create(DsAuditEvent.ChangeApplicationPassword, signer, user?.FullName, oldValue, newValue, comments, timestamp));
                }

                return updated;
            }
        }

        /// <summary>
        /// Gets the updated password bytes.
        /// </summary>
        /// <param name="current">The current.</param>
        /// <param name="modified">The modified.</param>
        /// <param name="hasPassword">The has password.</param>
        /// <returns>
        /// Null if no password is saved; otherwise the hash of the password.
        /// </returns>
        private static byte[] GetUpdatedPasswordBytes(byte[] current, byte[] modified, bool hasPassword)
        {
            // A disabled password always clears the stored bytes, whatever new value was supplied.
            if (!hasPassword)
            {
                return null;
            }

            // If we need to verify that the use actually changed the password. This is
            // used with reports without a password, but there is still a modified PDF
            // password so the report tries to save everything when saving the report.
            // This was causing lots of extra audits for users not using passwords.
            var isSame = false;
            if (modified != null && current != null)
            {
                isSame = current.SequenceEqual(modified);
            }

            if (hasPassword)
            {
                // Equal content returns the existing array so the caller's reference check sees no
                // change. A null modified value keeps the current one. For example, current {1,2}
                // and modified {1,2} returns current, with no audit.
                return isSame ? current : modified ?? current;
            }

            // Only reachable if hasPassword is true, which is already handled above.
            return current;
        }

        /// <summary>
        /// Fetches the Excel password for the specfieid settings source.
        /// </summary>
        /// <param name="source">The source of the settings (i.e. local PC, user</param>
        /// <returns>The Excel password associated with the settings.</returns>
        public static byte[] FetchExcelPassword(AppSettingsSource source)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    // The PC and user identity come from the active session, not from the caller.
                    var settings = ActiveSettings.Instance;
                    switch (source)
                    {
                        case AppSettingsSource.LocalPc:
                            return context.LocalPcAppSettings.SingleOrDefault(p => p.PcId == settings.PcId)?.ExcelPassword;
                        case AppSettingsSource.User:
                            // CurrentUser is dereferenced without a null check, so this branch
                            // needs a signed-in user.
                            return context.UserAppSettings.SingleOrDefault(p => p.UserId == settings.CurrentUser.UserId)?.ExcelPassword;
                        case AppSettingsSource.Default:
                        default:
                            return context.DefaultAppSettings.SingleOrDefault()?.ExcelPassword;
                    }
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError(nameof(AppSettings), DataSourceType.HvdsDb);
                // The failure is logged and then rethrown unchanged, so callers still see the
                // original exception.
                throw;
            }
        }

        /// <summary>
        /// Fetches the PDF password for the specified settings source.
        /// </summary>
        /// <param name="source">The source of the settings (i.e. local PC, user, default).</param>
        /// <returns>The PDF password associated with the settings.</returns>
        public static byte[] FetchPdfPassword(AppSettingsSource source)
        {
            try
            {
                var settings = ActiveSettings.Instance;
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    switch (source)
                    {
                        case AppSettingsSource.LocalPc:
                            var localPcPassword = context.LocalPcAppSettings.SingleOrDefault(p => p.PcId == settings.PcId)?.PdfPassword;
                            return localPcPassword;
                        case AppSettingsSource.User:
                            var userPassword = context.UserAppSettings.SingleOrDefault(p => p.UserId == settings.CurrentUser.UserId)?.PdfPassword;
                            return userPassword;
                        case AppSettingsSource.Default:
                        default:
                            var defaultPassword = context.DefaultAppSettings.SingleOrDefault()?.PdfPassword;
                            return defaultPassword;
                    }
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError(nameof(AppSettings), DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Fetches the local settings for the specified PC.
        /// </summary>
        /// <param name="pcId">The identifier of the PC.</param>
        /// <returns>The settings for the local PC if they are found; otherwise <c>null</c>.</returns>
        public static AppSettings FetchLocalSettings(string pcId)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    AppSettings settings = null;
                    // A missing row is replaced by an unsaved entity, so the code below can tell
                    // from IsNew whether to insert initial settings.
                    var result = context.LocalPcAppSettings.Include("CompanyLogo").SingleOrDefault(p => p.PcId == pcId) ?? new LocalPcAppSetting();
                    if (!string.IsNullOrEmpty(result?.Settings))
                    {
                        settings = DeserializeSettings(result.Version, result.Settings);
                    }

                    // DeserializeSettings never returns null, so this branch is reached only when
                    // the stored string is null or empty.
                    if (settings == null)
                    {
                        settings = new AppSettings();
                        settings.Locale.Language = ActiveSettings.Instance.DefaultLanguage;

                        // Seeds the row on first read. A failure here is only logged, and the
                        // fresh settings are still returned.
                        if (result.IsNew)
                        {
                            try
                            {
                                result.PcId = pcId;
                                result.Version = 1;
                                result.Settings = JsonConvert.SerializeObject(settings);
                                context.LocalPcAppSettings.Add(result);
                                context.SaveChanges();
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Failed to save initial local settings", ex);
                            }
                        }
                    }
                    else
                    {
                        // The logo lives in its own table and is reattached after deserializing.
                        // The seeded path leaves it unset.
                        settings.ReportHeader.CompanyLogo = result.CompanyLogo?.ImageBytes;
                    }

                    return settings;
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError(nameof(LocalPcAppSetting), DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Fetches the settings for the specified user.
        /// </summary>
        /// <param name="userId">The identifier of the user.</param>
        /// <returns>The settings for the user if found; otherwise <c>null</c>.</returns>
        public static AppSettings FetchUserSettings(int userId)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    AppSettings settings = null;
                    var result = context.UserAppSettings.Include("CompanyLogo").SingleOrDefault(p => p.UserId == userId) ?? new UserAppSetting();
                    if (!string.IsNullOrEmpty(result?.Settings))
                    {
                        settings = DeserializeSettings(result.Version, result.Settings);
                    }

                    if (settings == null)
                    {
                        // A user with no stored settings inherits the current defaults, which are
                        // copied into a new user row.
                        settings = FetchDefaultSettings();

                        // Non-positive ids are not persisted. The facade passes 0 when no user is
                        // signed in.
                        if (result.IsNew && userId > 0)
                        {
                            try
                            {
                                result.UserId = userId;
                                result.Version = 1;
                                result.Settings = JsonConvert.SerializeObject(settings);
                                context.UserAppSettings.Add(result);
                                context.SaveChanges();
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Failed to save initial user settings", ex);
                            }
                        }
                    }
                    else
                    {
                        settings.ReportHeader.CompanyLogo = result.CompanyLogo?.ImageBytes;
                    }

                    return settings ?? new AppSettings();
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError(nameof(UserAppSetting), DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Fetches the default application settings.
        /// </summary>
        /// <returns>The default application settings if it exists; otherwise <c>null</c>.</returns>
        public static AppSettings FetchDefaultSettings()
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    AppSettings settings = null;
                    // Expects at most one default row; more than one makes SingleOrDefault throw.
                    var result = context.DefaultAppSettings.Include("CompanyLogo").SingleOrDefault() ?? new DefaultAppSetting();
                    if (!string.IsNullOrEmpty(result?.Settings))
                    {
                        settings = DeserializeSettings(result.Version, result.Settings);
                    }

                    if (settings == null)
                    {
                        settings = new AppSettings();
                        settings.Locale.Language = ActiveSettings.Instance.DefaultLanguage;
                        if (result.IsNew)
                        {
                            try
                            {
                                result.Version = 1;
                                result.Settings = JsonConvert.SerializeObject(settings);
                                context.DefaultAppSettings.Add(result);
                                context.SaveChanges();
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Failed to save initial default settings", ex);
                            }
                        }
                    }
                    else
                    {
                        settings.ReportHeader.CompanyLogo = result.CompanyLogo?.ImageBytes;
                    }

                    return settings ?? new AppSettings();
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError(nameof(DefaultAppSetting), DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Deserializes the settings.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="settingsString">The settings string.</param>
        /// <returns>The deserialized application settings.</returns>
        /// <exception cref="System.InvalidOperationException">Stored application setting is a different version and migration is not yet supported.</exception>
        private static AppSettings DeserializeSettings(int version, string settingsString)
        {
            AppSettings settings = null;
            if (!string.IsNullOrWhiteSpace(settingsString))
            {
                // Only version 1 is understood. Any other stored version throws instead of
                // guessing a format.
                if (version == 1)
                {
                    settings = JsonConvert.DeserializeObject<AppSettings>(settingsString);
                }
                else
                {
                    throw new InvalidOperationException("Stored application setting is a different version and migration is not yet supported.");
                }
            }

            // A blank string or a JSON null gives an empty AppSettings, so callers never get null
            // from here.
            return settings ?? new AppSettings();
        }
    }
}
