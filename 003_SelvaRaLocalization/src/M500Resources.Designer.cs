namespace SelvaRa.Localization
{
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class M500Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal M500Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    var temp = new global::System.Resources.ResourceManager("SelvaRa.Localization.M500.M500Resources", typeof(M500Resources).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ACCELERATED_RINSE_COMPLETE.
        /// </summary>
        public static string Audit_ACCELERATED_RINSE_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ACCELERATED_RINSE_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ACKNOWLEDGE_ALL_ERRORS.
        /// </summary>
        public static string Audit_ACKNOWLEDGE_ALL_ERRORS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ACKNOWLEDGE_ALL_ERRORS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ACKNOWLEDGE_ERROR.
        /// </summary>
        public static string Audit_ACKNOWLEDGE_ERROR_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ACKNOWLEDGE_ERROR_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ACTIVATION.
        /// </summary>
        public static string Audit_ACTIVATION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ACTIVATION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ACTIVATION_CLOSE.
        /// </summary>
        public static string Audit_ACTIVATION_CLOSE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ACTIVATION_CLOSE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ACTIVATION_CODE.
        /// </summary>
        public static string Audit_ACTIVATION_CODE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ACTIVATION_CODE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ADD_ACCESS_LEVEL.
        /// </summary>
        public static string Audit_ADD_ACCESS_LEVEL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ADD_ACCESS_LEVEL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ADD_GRAB_METHOD.
        /// </summary>
        public static string Audit_ADD_GRAB_METHOD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ADD_GRAB_METHOD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ADD_ROLE_TO_LEVEL.
        /// </summary>
        public static string Audit_ADD_ROLE_TO_LEVEL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ADD_ROLE_TO_LEVEL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ADD_USER.
        /// </summary>
        public static string Audit_ADD_USER_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ADD_USER_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ANALYSIS_STARTED_BINARY_INPUT.
        /// </summary>
        public static string Audit_ANALYSIS_STARTED_BINARY_INPUT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ANALYSIS_STARTED_BINARY_INPUT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ANALYSIS STARTED - FLOW RESUMED.
        /// </summary>
        public static string Audit_ANALYSIS_STARTED_FLOW_RESUMED_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ANALYSIS_STARTED_FLOW_RESUMED_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ANALYSIS_STOPPED_BINARY_INPUT.
        /// </summary>
        public static string Audit_ANALYSIS_STOPPED_BINARY_INPUT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ANALYSIS_STOPPED_BINARY_INPUT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ANALYSIS STOPPED - NO SAMPLE FLOW.
        /// </summary>
        public static string Audit_ANALYSIS_STOPPED_NO_FLOW_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ANALYSIS_STOPPED_NO_FLOW_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to APPLY_FILTER_AUDIT_TRAIL.
        /// </summary>
        public static string Audit_APPLY_FILTER_AUDIT_TRAIL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_APPLY_FILTER_AUDIT_TRAIL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to APPLY_FILTER_ONLINE_DATA.
        /// </summary>
        public static string Audit_APPLY_FILTER_ONLINE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_APPLY_FILTER_ONLINE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to APPLY_FILTER_SAMPLE_DATA.
        /// </summary>
        public static string Audit_APPLY_FILTER_SAMPLE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_APPLY_FILTER_SAMPLE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to APPLY_ONLINE_DATA_INVALID_TIME_RANGE.
        /// </summary>
        public static string Audit_APPLY_ONLINE_DATA_INVALID_TIME_RANGE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_APPLY_ONLINE_DATA_INVALID_TIME_RANGE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ARCHIVE_DATASTORE_COMPLETE.
        /// </summary>
        public static string Audit_ARCHIVE_DATASTORE_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ARCHIVE_DATASTORE_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to AUTO_BACKUP_FAILED.
        /// </summary>
        public static string Audit_AUTO_BACKUP_FAILED_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_AUTO_BACKUP_FAILED_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BACKFLUSH_COMPLETE.
        /// </summary>
        public static string Audit_BACKFLUSH_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_BACKFLUSH_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BACKUP_DATASTORE_COMPLETE.
        /// </summary>
        public static string Audit_BACKUP_DATASTORE_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_BACKUP_DATASTORE_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BEGIN_STARTUP_WIZARD.
        /// </summary>
        public static string Audit_BEGIN_STARTUP_WIZARD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_BEGIN_STARTUP_WIZARD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ACCEPT.
        /// </summary>
        public static string Audit_CAL_ACCEPT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CAL_ACCEPT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to REJECT.
        /// </summary>
        public static string Audit_CAL_REJECT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CAL_REJECT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_ACCELERATED_RINSE.
        /// </summary>
        public static string Audit_CANCEL_ACCELERATED_RINSE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_ACCELERATED_RINSE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_ARCHIVE.
        /// </summary>
        public static string Audit_CANCEL_ARCHIVE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_ARCHIVE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_BACKFLUSH.
        /// </summary>
        public static string Audit_CANCEL_BACKFLUSH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_BACKFLUSH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_BACKUP.
        /// </summary>
        public static string Audit_CANCEL_BACKUP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_BACKUP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_DIAGNOSTICS_EXPORT.
        /// </summary>
        public static string Audit_CANCEL_DIAGNOSTICS_EXPORT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_DIAGNOSTICS_EXPORT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_DRAIN_LOOP.
        /// </summary>
        public static string Audit_CANCEL_DRAIN_LOOP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_DRAIN_LOOP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_DRAIN_SAMPLE.
        /// </summary>
        public static string Audit_CANCEL_DRAIN_SAMPLE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_DRAIN_SAMPLE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_DRAIN_SUPERIOS.
        /// </summary>
        public static string Audit_CANCEL_DRAIN_SUPERIOS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_DRAIN_SUPERIOS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_RESTORE.
        /// </summary>
        public static string Audit_CANCEL_RESTORE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_RESTORE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_RESTORE_CONSTANTS.
        /// </summary>
        public static string Audit_CANCEL_RESTORE_CONSTANTS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_RESTORE_CONSTANTS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_RINSE_SUPERIOS.
        /// </summary>
        public static string Audit_CANCEL_RINSE_SUPERIOS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_RINSE_SUPERIOS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_SAMPLE_FLOW_RATE_TEST.
        /// </summary>
        public static string Audit_CANCEL_SAMPLE_FLOW_RATE_TEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_SAMPLE_FLOW_RATE_TEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_STARTUP_WIZARD.
        /// </summary>
        public static string Audit_CANCEL_STARTUP_WIZARD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_STARTUP_WIZARD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_SUPERIOS_FLUSH.
        /// </summary>
        public static string Audit_CANCEL_SUPERIOS_FLUSH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_SUPERIOS_FLUSH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCEL_SYSTEM_PROTOCOL.
        /// </summary>
        public static string Audit_CANCEL_SYSTEM_PROTOCOL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CANCEL_SYSTEM_PROTOCOL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_CHECKBOX_ONLINE_DATA.
        /// </summary>
        public static string Audit_CHANGE_CHECKBOX_ONLINE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_CHECKBOX_ONLINE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_CHECKBOX_SAMPLE_DATA.
        /// </summary>
        public static string Audit_CHANGE_CHECKBOX_SAMPLE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_CHECKBOX_SAMPLE_DATA_ACTION", resourceCulture);
            }
        }

        public static string Audit_CHANGE_DATA_HISTORY_VIEW
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_DATA_HISTORY_VIEW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_LEVEL1_DIAGNOSTICS.
        /// </summary>
        public static string Audit_CHANGE_LEVEL1_DIAGNOSTICS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_LEVEL1_DIAGNOSTICS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_NAME_FILTER_SAMPLE_DATA.
        /// </summary>
        public static string Audit_CHANGE_NAME_FILTER_SAMPLE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_NAME_FILTER_SAMPLE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_PASSWORD.
        /// </summary>
        public static string Audit_CHANGE_PASSWORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_PASSWORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_SELECTION_ONLINE_DATA.
        /// </summary>
        public static string Audit_CHANGE_SELECTION_ONLINE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_SELECTION_ONLINE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_SELECTION_SAMPLE_DATA.
        /// </summary>
        public static string Audit_CHANGE_SELECTION_SAMPLE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_SELECTION_SAMPLE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_SYSTEM_CONSTANT.
        /// </summary>
        public static string Audit_CHANGE_SYSTEM_CONSTANT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_SYSTEM_CONSTANT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_SYSTEM_SETTING.
        /// </summary>
        public static string Audit_CHANGE_SYSTEM_SETTING_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_SYSTEM_SETTING_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CHANGE_VIEW_ONLINE_DATA.
        /// </summary>
        public static string Audit_CHANGE_VIEW_ONLINE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_CHANGE_VIEW_ONLINE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to COND_AUTOZERO_COMPLETE.
        /// </summary>
        public static string Audit_COND_AUTOZERO_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_COND_AUTOZERO_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DELETE_GRAB_METHOD.
        /// </summary>
        public static string Audit_DELETE_GRAB_METHOD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_DELETE_GRAB_METHOD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DIAGNOSTICS_EXPORT_COMPLETE.
        /// </summary>
        public static string Audit_DIAGNOSTICS_EXPORT_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_DIAGNOSTICS_EXPORT_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DOOR_SWITCH_CHANGED.
        /// </summary>
        public static string Audit_DOOR_SWITCH_CHANGED_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_DOOR_SWITCH_CHANGED_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DRAIN_LOOP_COMPLETE.
        /// </summary>
        public static string Audit_DRAIN_LOOP_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_DRAIN_LOOP_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DRAIN_LOOP_START.
        /// </summary>
        public static string Audit_DRAIN_LOOP_START_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_DRAIN_LOOP_START_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DRAIN_SAMPLE_COMPLETE.
        /// </summary>
        public static string Audit_DRAIN_SAMPLE_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_DRAIN_SAMPLE_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DRAIN_SAMPLE_START.
        /// </summary>
        public static string Audit_DRAIN_SAMPLE_START_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_DRAIN_SAMPLE_START_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DRAIN_SUPERIOS_COMPLETE.
        /// </summary>
        public static string Audit_DRAIN_SUPERIOS_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_DRAIN_SUPERIOS_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EDIT_GRAB_METHOD.
        /// </summary>
        public static string Audit_EDIT_GRAB_METHOD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EDIT_GRAB_METHOD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EDIT_ONLINE_METHOD.
        /// </summary>
        public static string Audit_EDIT_ONLINE_METHOD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EDIT_ONLINE_METHOD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EDIT_USER.
        /// </summary>
        public static string Audit_EDIT_USER_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EDIT_USER_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENABLE_AUTO_BACKUP.
        /// </summary>
        public static string Audit_ENABLE_AUTO_BACKUP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENABLE_AUTO_BACKUP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENABLE_AUTO_EXPORT.
        /// </summary>
        public static string Audit_ENABLE_AUTO_EXPORT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENABLE_AUTO_EXPORT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENABLE_BINARY_INPUT1.
        /// </summary>
        public static string Audit_ENABLE_BINARY_INPUT1_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENABLE_BINARY_INPUT1_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENABLE_BINARY_INPUT2.
        /// </summary>
        public static string Audit_ENABLE_BINARY_INPUT2_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENABLE_BINARY_INPUT2_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENABLE_ETHERNET.
        /// </summary>
        public static string Audit_ENABLE_ETHERNET_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENABLE_ETHERNET_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENABLE_LEVEL_SENSOR.
        /// </summary>
        public static string Audit_ENABLE_LEVEL_SENSOR_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENABLE_LEVEL_SENSOR_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENABLE_NO_FLOW_ALARM.
        /// </summary>
        public static string Audit_ENABLE_NO_FLOW_ALARM_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENABLE_NO_FLOW_ALARM_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENABLE_WIFI.
        /// </summary>
        public static string Audit_ENABLE_WIFI_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENABLE_WIFI_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ENTER_SERVICE_DIAGNOSTICS.
        /// </summary>
        public static string Audit_ENTER_SERVICE_DIAGNOSTICS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ENTER_SERVICE_DIAGNOSTICS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_ACCESS_LEVELS.
        /// </summary>
        public static string Audit_EXPORT_ACCESS_LEVELS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_ACCESS_LEVELS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_AUDIT_TRAIL.
        /// </summary>
        public static string Audit_EXPORT_AUDIT_TRAIL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_AUDIT_TRAIL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_ERRORS.
        /// </summary>
        public static string Audit_EXPORT_ERRORS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_ERRORS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_FILTERED_ONLINE.
        /// </summary>
        public static string Audit_EXPORT_FILTERED_ONLINE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_FILTERED_ONLINE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_FILTERED_SAMPLE.
        /// </summary>
        public static string Audit_EXPORT_FILTERED_SAMPLE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_FILTERED_SAMPLE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_ONLINE_RECORD.
        /// </summary>
        public static string Audit_EXPORT_ONLINE_RECORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_ONLINE_RECORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_SAMPLE_RECORD.
        /// </summary>
        public static string Audit_EXPORT_SAMPLE_RECORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_SAMPLE_RECORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_SYSTEM_CONSTANTS.
        /// </summary>
        public static string Audit_EXPORT_SYSTEM_CONSTANTS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_SYSTEM_CONSTANTS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_SYSTEM_PROTOCOL.
        /// </summary>
        public static string Audit_EXPORT_SYSTEM_PROTOCOL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_SYSTEM_PROTOCOL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT SYSTEM SETTINGS.
        /// </summary>
        public static string Audit_EXPORT_SYSTEM_SETTINGS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_SYSTEM_SETTINGS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_USER_LIST.
        /// </summary>
        public static string Audit_EXPORT_USER_LIST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_USER_LIST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EXPORT_USER_METHOD.
        /// </summary>
        public static string Audit_EXPORT_USER_METHOD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_EXPORT_USER_METHOD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to FILE_DIALOG.
        /// </summary>
        public static string Audit_FILE_DIALOG_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_FILE_DIALOG_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GRAB ANALYSIS COMPLETE.
        /// </summary>
        public static string Audit_GRAB_ANALYSIS_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_GRAB_ANALYSIS_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GRAB_METHOD_CHANGE.
        /// </summary>
        public static string Audit_GRAB_METHOD_CHANGE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_GRAB_METHOD_CHANGE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IMPORT_SYSTEM_SETTING.
        /// </summary>
        public static string Audit_IMPORT_SYSTEM_SETTING_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_IMPORT_SYSTEM_SETTING_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to INSTALL_LAMP.
        /// </summary>
        public static string Audit_INSTALL_LAMP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_INSTALL_LAMP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to INSTALL_PUMP_HEADS.
        /// </summary>
        public static string Audit_INSTALL_PUMP_HEADS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_INSTALL_PUMP_HEADS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to INSTALL_RESIN_CARTRIDGE.
        /// </summary>
        public static string Audit_INSTALL_RESIN_CARTRIDGE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_INSTALL_RESIN_CARTRIDGE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LANGUAGE_CHANGED.
        /// </summary>
        public static string Audit_LANGUAGE_CHANGED_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_LANGUAGE_CHANGED_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LEAVE_SERVICE_DIAGNOSTICS.
        /// </summary>
        public static string Audit_LEAVE_SERVICE_DIAGNOSTICS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_LEAVE_SERVICE_DIAGNOSTICS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LOGIN_TIMEOUT.
        /// </summary>
        public static string Audit_LOGIN_TIMEOUT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_LOGIN_TIMEOUT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to MODBUS_START_ANALYSIS.
        /// </summary>
        public static string Audit_MODBUS_START_ANALYSIS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_MODBUS_START_ANALYSIS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to MODBUS_STOP_ANALYSIS.
        /// </summary>
        public static string Audit_MODBUS_STOP_ANALYSIS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_MODBUS_STOP_ANALYSIS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to NO ACTION TAKEN.
        /// </summary>
        public static string Audit_NO_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_NO_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ONLINE_METHOD_CHANGE.
        /// </summary>
        public static string Audit_ONLINE_METHOD_CHANGE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_ONLINE_METHOD_CHANGE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OS_VERSION_CHANGED.
        /// </summary>
        public static string Audit_OS_VERSION_CHANGED
        {
            get
            {
                return ResourceManager.GetString("Audit_OS_VERSION_CHANGED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_ATTEMPTS.
        /// </summary>
        public static string Audit_PASSWORD_ATTEMPTS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_ATTEMPTS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_EXPIRES.
        /// </summary>
        public static string Audit_PASSWORD_EXPIRES_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_EXPIRES_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_MAX_LENGTH.
        /// </summary>
        public static string Audit_PASSWORD_MAX_LENGTH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_MAX_LENGTH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_MIN_LENGTH.
        /// </summary>
        public static string Audit_PASSWORD_MIN_LENGTH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_MIN_LENGTH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_NUM_NUMERIC.
        /// </summary>
        public static string Audit_PASSWORD_NUM_NUMERIC_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_NUM_NUMERIC_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_NUM_SPECIAL.
        /// </summary>
        public static string Audit_PASSWORD_NUM_SPECIAL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_NUM_SPECIAL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_NUM_UPPERCASE.
        /// </summary>
        public static string Audit_PASSWORD_NUM_UPPERCASE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_NUM_UPPERCASE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_REUSE_LIMIT.
        /// </summary>
        public static string Audit_PASSWORD_REUSE_LIMIT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_REUSE_LIMIT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PASSWORD_TIMEOUT.
        /// </summary>
        public static string Audit_PASSWORD_TIMEOUT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PASSWORD_TIMEOUT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to POWER_OFF.
        /// </summary>
        public static string Audit_POWER_OFF_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_POWER_OFF_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to POWER_ON.
        /// </summary>
        public static string Audit_POWER_ON_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_POWER_ON_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_AUDIT_TRAIL.
        /// </summary>
        public static string Audit_PRINT_AUDIT_TRAIL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_AUDIT_TRAIL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_FILTERED_ONLINE.
        /// </summary>
        public static string Audit_PRINT_FILTERED_ONLINE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_FILTERED_ONLINE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_FILTERED_SAMPLE.
        /// </summary>
        public static string Audit_PRINT_FILTERED_SAMPLE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_FILTERED_SAMPLE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_ONLINE_RECORD.
        /// </summary>
        public static string Audit_PRINT_ONLINE_RECORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_ONLINE_RECORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_PROTOCOL_RESULT.
        /// </summary>
        public static string Audit_PRINT_PROTOCOL_RESULT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_PROTOCOL_RESULT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_SAMPLE_RECORD.
        /// </summary>
        public static string Audit_PRINT_SAMPLE_RECORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_SAMPLE_RECORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_SYSTEM_CONSTANTS.
        /// </summary>
        public static string Audit_PRINT_SYSTEM_CONSTANTS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_SYSTEM_CONSTANTS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_SYSTEM_PROTOCOL.
        /// </summary>
        public static string Audit_PRINT_SYSTEM_PROTOCOL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_SYSTEM_PROTOCOL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_SYSTEM_SETTINGS.
        /// </summary>
        public static string Audit_PRINT_SYSTEM_SETTINGS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_SYSTEM_SETTINGS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PRINT_USER_METHOD.
        /// </summary>
        public static string Audit_PRINT_USER_METHOD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_PRINT_USER_METHOD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to READ_IBUTTON.
        /// </summary>
        public static string Audit_READ_IBUTTON_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_READ_IBUTTON_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to REFRESH_LEVEL1_DIAGNOSTICS.
        /// </summary>
        public static string Audit_REFRESH_LEVEL1_DIAGNOSTICS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_REFRESH_LEVEL1_DIAGNOSTICS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to REMOTE_CONNECTION.
        /// </summary>
        public static string Audit_REMOTE_CONNECTION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_REMOTE_CONNECTION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to REMOVE_ACCESS_LEVEL.
        /// </summary>
        public static string Audit_REMOVE_ACCESS_LEVEL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_REMOVE_ACCESS_LEVEL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to REMOVE_ROLE_FROM_LEVEL.
        /// </summary>
        public static string Audit_REMOVE_ROLE_FROM_LEVEL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_REMOVE_ROLE_FROM_LEVEL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RESET_FILTER_AUDIT_TRAIL.
        /// </summary>
        public static string Audit_RESET_FILTER_AUDIT_TRAIL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RESET_FILTER_AUDIT_TRAIL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RESET_FILTER_ONLINE_DATA.
        /// </summary>
        public static string Audit_RESET_FILTER_ONLINE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RESET_FILTER_ONLINE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RESET_FILTER_SAMPLE_DATA.
        /// </summary>
        public static string Audit_RESET_FILTER_SAMPLE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RESET_FILTER_SAMPLE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RESET_TOC_OFFSET.
        /// </summary>
        public static string Audit_RESET_TOC_OFFSET_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RESET_TOC_OFFSET_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RESTORE_CONSTANTS_COMPLETE.
        /// </summary>
        public static string Audit_RESTORE_CONSTANTS_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RESTORE_CONSTANTS_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RESTORE_DATASTORE_COMPLETE.
        /// </summary>
        public static string Audit_RESTORE_DATASTORE_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RESTORE_DATASTORE_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RESUME_ANALYSIS_AFTER_POWER_CYCLE.
        /// </summary>
        public static string Audit_RESUME_ANALYSIS_AFTER_POWER_CYCLE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RESUME_ANALYSIS_AFTER_POWER_CYCLE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RESUME_ONLINE.
        /// </summary>
        public static string Audit_RESUME_ONLINE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RESUME_ONLINE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RINSE_SUPERIOS.
        /// </summary>
        public static string Audit_RINSE_SUPERIOS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_RINSE_SUPERIOS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SAMPLE_CELL_AUTOZERO_COMPLETE.
        /// </summary>
        public static string Audit_SAMPLE_CELL_AUTOZERO_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SAMPLE_CELL_AUTOZERO_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SAMPLE_FLOW_RATE_TEST_COMPLETE.
        /// </summary>
        public static string Audit_SAMPLE_FLOW_RATE_TEST_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SAMPLE_FLOW_RATE_TEST_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SELECT_AUTO_EXPORT_FORMAT.
        /// </summary>
        public static string Audit_SELECT_AUTO_EXPORT_FORMAT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SELECT_AUTO_EXPORT_FORMAT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SELECT_DIAGNOSTICS_DESTINATION.
        /// </summary>
        public static string Audit_SELECT_DIAGNOSTICS_DESTINATION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SELECT_DIAGNOSTICS_DESTINATION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SELECT_DIAGNOSTICS_TO_EXPORT.
        /// </summary>
        public static string Audit_SELECT_DIAGNOSTICS_TO_EXPORT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SELECT_DIAGNOSTICS_TO_EXPORT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SELECT_SUPERIOS_RINSE.
        /// </summary>
        public static string Audit_SELECT_SUPERIOS_RINSE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SELECT_SUPERIOS_RINSE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SELECT_TOP_LEVEL_TAB.
        /// </summary>
        public static string Audit_SELECT_TOP_LEVEL_TAB_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SELECT_TOP_LEVEL_TAB_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM1_POLARITY.
        /// </summary>
        public static string Audit_SET_ALARM1_POLARITY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM1_POLARITY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM1_STATE.
        /// </summary>
        public static string Audit_SET_ALARM1_STATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM1_STATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM1_THRESHOLD.
        /// </summary>
        public static string Audit_SET_ALARM1_THRESHOLD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM1_THRESHOLD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM1_TYPE.
        /// </summary>
        public static string Audit_SET_ALARM1_TYPE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM1_TYPE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM2_POLARITY.
        /// </summary>
        public static string Audit_SET_ALARM2_POLARITY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM2_POLARITY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM2_STATE.
        /// </summary>
        public static string Audit_SET_ALARM2_STATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM2_STATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM2_THRESHOLD.
        /// </summary>
        public static string Audit_SET_ALARM2_THRESHOLD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM2_THRESHOLD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM2_TYPE.
        /// </summary>
        public static string Audit_SET_ALARM2_TYPE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM2_TYPE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM3_POLARITY.
        /// </summary>
        public static string Audit_SET_ALARM3_POLARITY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM3_POLARITY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM3_STATE.
        /// </summary>
        public static string Audit_SET_ALARM3_STATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM3_STATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM3_THRESHOLD.
        /// </summary>
        public static string Audit_SET_ALARM3_THRESHOLD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM3_THRESHOLD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM3_TYPE.
        /// </summary>
        public static string Audit_SET_ALARM3_TYPE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM3_TYPE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM4_POLARITY.
        /// </summary>
        public static string Audit_SET_ALARM4_POLARITY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM4_POLARITY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM4_STATE.
        /// </summary>
        public static string Audit_SET_ALARM4_STATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM4_STATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM4_THRESHOLD.
        /// </summary>
        public static string Audit_SET_ALARM4_THRESHOLD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM4_THRESHOLD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ALARM4_TYPE.
        /// </summary>
        public static string Audit_SET_ALARM4_TYPE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ALARM4_TYPE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_1_20MA.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_1_20MA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_1_20MA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_1_4MA.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_1_4MA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_1_4MA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_1_MAX.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_1_MAX_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_1_MAX_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_1_MIN.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_1_MIN_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_1_MIN_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_1_VALUE.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_1_VALUE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_1_VALUE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_2_20MA.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_2_20MA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_2_20MA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_2_4MA.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_2_4MA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_2_4MA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_2_MAX.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_2_MAX_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_2_MAX_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_2_MIN.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_2_MIN_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_2_MIN_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_2_VALUE.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_2_VALUE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_2_VALUE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_3_20MA.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_3_20MA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_3_20MA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_3_4MA.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_3_4MA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_3_4MA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_3_MAX.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_3_MAX_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_3_MAX_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_3_MIN.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_3_MIN_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_3_MIN_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_3_VALUE.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_3_VALUE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_3_VALUE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_ERROR.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_ERROR_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_ERROR_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_STANDBY.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_STANDBY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_STANDBY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_VALUE.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_VALUE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_VALUE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT_WARNING.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT_WARNING_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT_WARNING_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT1_STANDBY.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT1_STANDBY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT1_STANDBY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT2_STANDBY.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT2_STANDBY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT2_STANDBY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALOG_OUT3_STANDBY.
        /// </summary>
        public static string Audit_SET_ANALOG_OUT3_STANDBY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALOG_OUT3_STANDBY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ANALYZER_NAME.
        /// </summary>
        public static string Audit_SET_ANALYZER_NAME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ANALYZER_NAME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ARCHIVE_DATA.
        /// </summary>
        public static string Audit_SET_ARCHIVE_DATA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ARCHIVE_DATA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_BACKUP_DATE.
        /// </summary>
        public static string Audit_SET_AUTO_BACKUP_DATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_BACKUP_DATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_BACKUP_DESTINATION.
        /// </summary>
        public static string Audit_SET_AUTO_BACKUP_DESTINATION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_BACKUP_DESTINATION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_BACKUP_INTERVAL.
        /// </summary>
        public static string Audit_SET_AUTO_BACKUP_INTERVAL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_BACKUP_INTERVAL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_BACKUP_NETWORK_PASSWORD.
        /// </summary>
        public static string Audit_SET_AUTO_BACKUP_NETWORK_PASSWORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_BACKUP_NETWORK_PASSWORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_BACKUP_NETWORK_PATH.
        /// </summary>
        public static string Audit_SET_AUTO_BACKUP_NETWORK_PATH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_BACKUP_NETWORK_PATH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_BACKUP_NETWORK_USER.
        /// </summary>
        public static string Audit_SET_AUTO_BACKUP_NETWORK_USER_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_BACKUP_NETWORK_USER_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_BACKUP_TIME.
        /// </summary>
        public static string Audit_SET_AUTO_BACKUP_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_BACKUP_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_BACKUP_USB_PATH.
        /// </summary>
        public static string Audit_SET_AUTO_BACKUP_USB_PATH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_BACKUP_USB_PATH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_EXPORT_DESTINATION.
        /// </summary>
        public static string Audit_SET_AUTO_EXPORT_DESTINATION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_EXPORT_DESTINATION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_EXPORT_FILE_PASSWORD.
        /// </summary>
        public static string Audit_SET_AUTO_EXPORT_FILE_PASSWORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_EXPORT_FILE_PASSWORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_EXPORT_FILE_PREFIX.
        /// </summary>
        public static string Audit_SET_AUTO_EXPORT_FILE_PREFIX_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_EXPORT_FILE_PREFIX_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_EXPORT_NET_PASSWORD.
        /// </summary>
        public static string Audit_SET_AUTO_EXPORT_NET_PASSWORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_EXPORT_NET_PASSWORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_EXPORT_PATH.
        /// </summary>
        public static string Audit_SET_AUTO_EXPORT_PATH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_EXPORT_PATH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_EXPORT_TIME.
        /// </summary>
        public static string Audit_SET_AUTO_EXPORT_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_EXPORT_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_AUTO_EXPORT_USERNAME.
        /// </summary>
        public static string Audit_SET_AUTO_EXPORT_USERNAME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_AUTO_EXPORT_USERNAME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_BINARY_INPUT1_POLARITY.
        /// </summary>
        public static string Audit_SET_BINARY_INPUT1_POLARITY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_BINARY_INPUT1_POLARITY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_BINARY_INPUT2_POLARITY.
        /// </summary>
        public static string Audit_SET_BINARY_INPUT2_POLARITY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_BINARY_INPUT2_POLARITY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_COND_STANDARD.
        /// </summary>
        public static string Audit_SET_COND_STANDARD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_COND_STANDARD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_DATE_FORMAT.
        /// </summary>
        public static string Audit_SET_DATE_FORMAT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_DATE_FORMAT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_DHCP.
        /// </summary>
        public static string Audit_SET_DHCP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_DHCP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_DI_PUMP_STATE.
        /// </summary>
        public static string Audit_SET_DI_PUMP_STATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_DI_PUMP_STATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ERROR_NOTIFICATION.
        /// </summary>
        public static string Audit_SET_ERROR_NOTIFICATION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ERROR_NOTIFICATION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_FLOW_RESTART.
        /// </summary>
        public static string Audit_SET_FLOW_RESTART_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_FLOW_RESTART_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_FLOW_SENSOR.
        /// </summary>
        public static string Audit_SET_FLOW_SENSOR_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_FLOW_SENSOR_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_IC_TC_VALVE_STATE.
        /// </summary>
        public static string Audit_SET_IC_TC_VALVE_STATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_IC_TC_VALVE_STATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_INTERNET_TIME_SYNC.
        /// </summary>
        public static string Audit_SET_INTERNET_TIME_SYNC_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_INTERNET_TIME_SYNC_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_IP_ADDRESS.
        /// </summary>
        public static string Audit_SET_IP_ADDRESS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_IP_ADDRESS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_KEEP_RUNNING_TIME_NO_FLOW.
        /// </summary>
        public static string Audit_SET_KEEP_RUNNING_TIME_NO_FLOW_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_KEEP_RUNNING_TIME_NO_FLOW_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_LOCATION.
        /// </summary>
        public static string Audit_SET_LOCATION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_LOCATION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_MANUAL_BACKUP_DEST.
        /// </summary>
        public static string Audit_SET_MANUAL_BACKUP_DEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_MANUAL_BACKUP_DEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_MANUAL_BACKUP_PATH.
        /// </summary>
        public static string Audit_SET_MANUAL_BACKUP_PATH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_MANUAL_BACKUP_PATH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_NEGATIVE_TOC_ZERO.
        /// </summary>
        public static string Audit_SET_NEGATIVE_TOC_ZERO_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_NEGATIVE_TOC_ZERO_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_NET_MASK.
        /// </summary>
        public static string Audit_SET_NET_MASK_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_NET_MASK_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_NUMBER_FORMAT.
        /// </summary>
        public static string Audit_SET_NUMBER_FORMAT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_NUMBER_FORMAT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ONLINE_DATA_END_DATE.
        /// </summary>
        public static string Audit_SET_ONLINE_DATA_END_DATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ONLINE_DATA_END_DATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ONLINE_DATA_END_DATE_TIME.
        /// </summary>
        public static string Audit_SET_ONLINE_DATA_END_DATE_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ONLINE_DATA_END_DATE_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ONLINE_DATA_END_TIME.
        /// </summary>
        public static string Audit_SET_ONLINE_DATA_END_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ONLINE_DATA_END_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ONLINE_DATA_START_DATE.
        /// </summary>
        public static string Audit_SET_ONLINE_DATA_START_DATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ONLINE_DATA_START_DATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_ONLINE_DATA_START_TIME.
        /// </summary>
        public static string Audit_SET_ONLINE_DATA_START_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_ONLINE_DATA_START_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_PERCENT_DIFF_PASS_FAIL.
        /// </summary>
        public static string Audit_SET_PERCENT_DIFF_PASS_FAIL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_PERCENT_DIFF_PASS_FAIL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_PHARMACOPOEIA.
        /// </summary>
        public static string Audit_SET_PHARMACOPOEIA_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_PHARMACOPOEIA_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_RESISTOR_VALUE.
        /// </summary>
        public static string Audit_SET_RESISTOR_VALUE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_RESISTOR_VALUE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_RESTART_ANALYSIS_ON_B2_FLOW.
        /// </summary>
        public static string Audit_SET_RESTART_ANALYSIS_ON_B2_FLOW_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_RESTART_ANALYSIS_ON_B2_FLOW_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_RESULT_PREFERENCE.
        /// </summary>
        public static string Audit_SET_RESULT_PREFERENCE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_RESULT_PREFERENCE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_RUN_ACCELERATED_RINSE.
        /// </summary>
        public static string Audit_SET_RUN_ACCELERATED_RINSE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_RUN_ACCELERATED_RINSE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_RUN_ONLINE_AFTER_PROTOCOL.
        /// </summary>
        public static string Audit_SET_RUN_ONLINE_AFTER_PROTOCOL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_RUN_ONLINE_AFTER_PROTOCOL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SAMPLE_DATA_END_DATE.
        /// </summary>
        public static string Audit_SET_SAMPLE_DATA_END_DATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SAMPLE_DATA_END_DATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SAMPLE_DATA_END_TIME.
        /// </summary>
        public static string Audit_SET_SAMPLE_DATA_END_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SAMPLE_DATA_END_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SAMPLE_DATA_INVALID_TIME_RANGE.
        /// </summary>
        public static string Audit_SET_SAMPLE_DATA_INVALID_TIME_RANGE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SAMPLE_DATA_INVALID_TIME_RANGE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SAMPLE_DATA_START_DATE.
        /// </summary>
        public static string Audit_SET_SAMPLE_DATA_START_DATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SAMPLE_DATA_START_DATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SAMPLE_DATA_START_TIME.
        /// </summary>
        public static string Audit_SET_SAMPLE_DATA_START_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SAMPLE_DATA_START_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SAMPLE_PUMP_FLOW_RATE.
        /// </summary>
        public static string Audit_SET_SAMPLE_PUMP_FLOW_RATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SAMPLE_PUMP_FLOW_RATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SCREEN_SAVER_ENABLED.
        /// </summary>
        public static string Audit_SET_SCREEN_SAVER_ENABLED_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SCREEN_SAVER_ENABLED_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SCREEN_SAVER_TIMEOUT.
        /// </summary>
        public static string Audit_SET_SCREEN_SAVER_TIMEOUT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SCREEN_SAVER_TIMEOUT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SECURITY_ENABLED.
        /// </summary>
        public static string Audit_SET_SECURITY_ENABLED
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SECURITY_ENABLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SECURITY_LOGIN_ATTEMPTS.
        /// </summary>
        public static string Audit_SET_SECURITY_LOGIN_ATTEMPTS
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SECURITY_LOGIN_ATTEMPTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SECURITY_LOGIN_TIMEOUT.
        /// </summary>
        public static string Audit_SET_SECURITY_LOGIN_TIMEOUT
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SECURITY_LOGIN_TIMEOUT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SECURITY_PASSWORD.
        /// </summary>
        public static string Audit_SET_SECURITY_PASSWORD
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SECURITY_PASSWORD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SERVICE_PROVIDER.
        /// </summary>
        public static string Audit_SET_SERVICE_PROVIDER_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SERVICE_PROVIDER_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SUPERIOS_VIAL_POSITION.
        /// </summary>
        public static string Audit_SET_SUPERIOS_VIAL_POSITION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SUPERIOS_VIAL_POSITION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SYSTEM_DATE.
        /// </summary>
        public static string Audit_SET_SYSTEM_DATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SYSTEM_DATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_SYSTEM_TIME.
        /// </summary>
        public static string Audit_SET_SYSTEM_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_SYSTEM_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TC_IC_AUTOZERO_ENABLED.
        /// </summary>
        public static string Audit_SET_TC_IC_AUTOZERO_ENABLED_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TC_IC_AUTOZERO_ENABLED_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TC_IC_AUTOZERO_FREQUENCY.
        /// </summary>
        public static string Audit_SET_TC_IC_AUTOZERO_FREQUENCY_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TC_IC_AUTOZERO_FREQUENCY_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TC_IC_AUTOZERO_START_DATE.
        /// </summary>
        public static string Audit_SET_TC_IC_AUTOZERO_START_DATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TC_IC_AUTOZERO_START_DATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TC_IC_AUTOZERO_START_TIME.
        /// </summary>
        public static string Audit_SET_TC_IC_AUTOZERO_START_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TC_IC_AUTOZERO_START_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TIME_FORMAT.
        /// </summary>
        public static string Audit_SET_TIME_FORMAT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TIME_FORMAT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TIME_ZONE.
        /// </summary>
        public static string Audit_SET_TIME_ZONE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TIME_ZONE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TOC_AUTOZERO_DATE.
        /// </summary>
        public static string Audit_SET_TOC_AUTOZERO_DATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TOC_AUTOZERO_DATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TOC_AUTOZERO_FREQ.
        /// </summary>
        public static string Audit_SET_TOC_AUTOZERO_FREQ_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TOC_AUTOZERO_FREQ_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TOC_AUTOZERO_STATE.
        /// </summary>
        public static string Audit_SET_TOC_AUTOZERO_STATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TOC_AUTOZERO_STATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TOC_LINEARITY_SETTINGS.
        /// </summary>
        public static string Audit_SET_TOC_LINEARITY_SETTINGS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TOC_LINEARITY_SETTINGS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TOC_ZERO_ADAPTIVE_ENABLED.
        /// </summary>
        public static string Audit_SET_TOC_ZERO_ADAPTIVE_ENABLED_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TOC_ZERO_ADAPTIVE_ENABLED_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TOC_ZERO_ADAPTIVE_INTERVAL.
        /// </summary>
        public static string Audit_SET_TOC_ZERO_ADAPTIVE_INTERVAL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TOC_ZERO_ADAPTIVE_INTERVAL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TOC_ZERO_NEGATIVE_READINGS.
        /// </summary>
        public static string Audit_SET_TOC_ZERO_NEGATIVE_READINGS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TOC_ZERO_NEGATIVE_READINGS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_TOC_ZERO_TIME.
        /// </summary>
        public static string Audit_SET_TOC_ZERO_TIME_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_TOC_ZERO_TIME_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_USER_STATUS.
        /// </summary>
        public static string Audit_SET_USER_STATUS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_USER_STATUS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_UV_LAMP_STATE.
        /// </summary>
        public static string Audit_SET_UV_LAMP_STATE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_UV_LAMP_STATE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_WARNING_NOTIFICATION.
        /// </summary>
        public static string Audit_SET_WARNING_NOTIFICATION_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_WARNING_NOTIFICATION_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_WIFI_AP.
        /// </summary>
        public static string Audit_SET_WIFI_AP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_WIFI_AP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_WIFI_DHCP.
        /// </summary>
        public static string Audit_SET_WIFI_DHCP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_WIFI_DHCP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_WIFI_IP.
        /// </summary>
        public static string Audit_SET_WIFI_IP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_WIFI_IP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_WIFI_NETMASK.
        /// </summary>
        public static string Audit_SET_WIFI_NETMASK_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_WIFI_NETMASK_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SET_WIFI_PW.
        /// </summary>
        public static string Audit_SET_WIFI_PW_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SET_WIFI_PW_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SIGN_RESULTS.
        /// </summary>
        public static string Audit_SIGN_RESULTS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SIGN_RESULTS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_ACCELERATED_RINSE.
        /// </summary>
        public static string Audit_START_ACCELERATED_RINSE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_ACCELERATED_RINSE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_ALARMS_TEST.
        /// </summary>
        public static string Audit_START_ALARMS_TEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_ALARMS_TEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_ANALOG_OUT_TEST.
        /// </summary>
        public static string Audit_START_ANALOG_OUT_TEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_ANALOG_OUT_TEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_ANALYSIS.
        /// </summary>
        public static string Audit_START_ANALYSIS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_ANALYSIS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_ARCHIVE.
        /// </summary>
        public static string Audit_START_ARCHIVE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_ARCHIVE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_BACKFLUSH.
        /// </summary>
        public static string Audit_START_BACKFLUSH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_BACKFLUSH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_BACKUP.
        /// </summary>
        public static string Audit_START_BACKUP_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_BACKUP_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_COND_AUTOZERO.
        /// </summary>
        public static string Audit_START_COND_AUTOZERO_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_COND_AUTOZERO_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_DIAGNOSTICS_EXPORT.
        /// </summary>
        public static string Audit_START_DIAGNOSTICS_EXPORT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_DIAGNOSTICS_EXPORT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_DRAIN_SUPERIOS.
        /// </summary>
        public static string Audit_START_DRAIN_SUPERIOS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_DRAIN_SUPERIOS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_RESTORE.
        /// </summary>
        public static string Audit_START_RESTORE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_RESTORE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_RESTORE_CONSTANTS.
        /// </summary>
        public static string Audit_START_RESTORE_CONSTANTS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_RESTORE_CONSTANTS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_SAMPLE_FLOW_RATE_TEST.
        /// </summary>
        public static string Audit_START_SAMPLE_FLOW_RATE_TEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_SAMPLE_FLOW_RATE_TEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_SERVICE_DIAGNOSTICS.
        /// </summary>
        public static string Audit_START_SERVICE_DIAGNOSTICS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_SERVICE_DIAGNOSTICS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_SUPERIOS_FLUSH.
        /// </summary>
        public static string Audit_START_SUPERIOS_FLUSH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_SUPERIOS_FLUSH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_SUPERIOS_TEST.
        /// </summary>
        public static string Audit_START_SUPERIOS_TEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_SUPERIOS_TEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_SYSTEM_PROTOCOL.
        /// </summary>
        public static string Audit_START_SYSTEM_PROTOCOL_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_SYSTEM_PROTOCOL_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_TEST_MODBUS.
        /// </summary>
        public static string Audit_START_TEST_MODBUS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_TEST_MODBUS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to START_TOC_AUTOZERO.
        /// </summary>
        public static string Audit_START_TOC_AUTOZERO_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_START_TOC_AUTOZERO_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to STARTUP_WIZARD_COMPLETE.
        /// </summary>
        public static string Audit_STARTUP_WIZARD_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_STARTUP_WIZARD_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to STOP_ALARMS_TEST.
        /// </summary>
        public static string Audit_STOP_ALARMS_TEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_STOP_ALARMS_TEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to STOP_ANALOG_OUT_TEST.
        /// </summary>
        public static string Audit_STOP_ANALOG_OUT_TEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_STOP_ANALOG_OUT_TEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to STOP_ANALYSIS.
        /// </summary>
        public static string Audit_STOP_ANALYSIS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_STOP_ANALYSIS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to STOP_SERVICE_DIAGNOSTICS.
        /// </summary>
        public static string Audit_STOP_SERVICE_DIAGNOSTICS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_STOP_SERVICE_DIAGNOSTICS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to STOP_SUPERIOS_TEST.
        /// </summary>
        public static string Audit_STOP_SUPERIOS_TEST_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_STOP_SUPERIOS_TEST_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to STOP_TEST_MODBUS.
        /// </summary>
        public static string Audit_STOP_TEST_MODBUS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_STOP_TEST_MODBUS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SUPERIOS_FLUSH_COMPLETE.
        /// </summary>
        public static string Audit_SUPERIOS_FLUSH_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SUPERIOS_FLUSH_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SYSTEM_PROTOCOL_COMPLETE.
        /// </summary>
        public static string Audit_SYSTEM_PROTOCOL_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_SYSTEM_PROTOCOL_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC_AUTOZERO_COMPLETE.
        /// </summary>
        public static string Audit_TOC_AUTOZERO_COMPLETE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_TOC_AUTOZERO_COMPLETE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to UPGRADE_DB_FILE.
        /// </summary>
        public static string Audit_UPGRADE_DB_FILE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_UPGRADE_DB_FILE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to UPGRADE_FIRMWARE.
        /// </summary>
        public static string Audit_UPGRADE_FIRMWARE_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_UPGRADE_FIRMWARE_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USER_FAILED_LOGIN.
        /// </summary>
        public static string Audit_USER_FAILED_LOGIN_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_USER_FAILED_LOGIN_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USER_LOGIN.
        /// </summary>
        public static string Audit_USER_LOGIN_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_USER_LOGIN_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USER_LOGOUT.
        /// </summary>
        public static string Audit_USER_LOGOUT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_USER_LOGOUT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USER_ID_MAX_LENGTH.
        /// </summary>
        public static string Audit_USERID_MAX_LENGTH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_USERID_MAX_LENGTH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USER_ID_MIN_LENGTH.
        /// </summary>
        public static string Audit_USERID_MIN_LENGTH_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_USERID_MIN_LENGTH_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VIEW_DETAILS_ONLINE_RECORD.
        /// </summary>
        public static string Audit_VIEW_DETAILS_ONLINE_RECORD_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_VIEW_DETAILS_ONLINE_RECORD_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VIEW_ERROR_DETAILS.
        /// </summary>
        public static string Audit_VIEW_ERROR_DETAILS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_VIEW_ERROR_DETAILS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VIEW_INSTRUMENT_SETTINGS.
        /// </summary>
        public static string Audit_VIEW_INSTRUMENT_SETTINGS_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_VIEW_INSTRUMENT_SETTINGS_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VIEW_LINEARITY_PLOT.
        /// </summary>
        public static string Audit_VIEW_LINEARITY_PLOT_ACTION
        {
            get
            {
                return ResourceManager.GetString("Audit_VIEW_LINEARITY_PLOT_ACTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to APPLIED.
        /// </summary>
        public static string Completion_Applied
        {
            get
            {
                return ResourceManager.GetString("Completion_Applied", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANCELED.
        /// </summary>
        public static string Completion_Canceled
        {
            get
            {
                return ResourceManager.GetString("Completion_Canceled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to COMPLETED.
        /// </summary>
        public static string Completion_Completed
        {
            get
            {
                return ResourceManager.GetString("Completion_Completed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to REJECTED.
        /// </summary>
        public static string Completion_Rejected
        {
            get
            {
                return ResourceManager.GetString("Completion_Rejected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DC.
        /// </summary>
        public static string ErrorModule_DC
        {
            get
            {
                return ResourceManager.GetString("ErrorModule_DC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DUC.
        /// </summary>
        public static string ErrorModule_DUC
        {
            get
            {
                return ResourceManager.GetString("ErrorModule_DUC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IC.
        /// </summary>
        public static string ErrorModule_IC
        {
            get
            {
                return ResourceManager.GetString("ErrorModule_IC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to iOS.
        /// </summary>
        public static string ErrorModule_iOS
        {
            get
            {
                return ResourceManager.GetString("ErrorModule_iOS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SC.
        /// </summary>
        public static string ErrorModule_SC
        {
            get
            {
                return ResourceManager.GetString("ErrorModule_SC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cell Constant.
        /// </summary>
        public static string Summary_CellConstant
        {
            get
            {
                return ResourceManager.GetString("Summary_CellConstant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change In IC Slope.
        /// </summary>
        public static string Summary_ChangeInIcSlope
        {
            get
            {
                return ResourceManager.GetString("Summary_ChangeInIcSlope", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change In TC Slope.
        /// </summary>
        public static string Summary_ChangeInTcSlope
        {
            get
            {
                return ResourceManager.GetString("Summary_ChangeInTcSlope", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cond. RSD.
        /// </summary>
        public static string Summary_CondRsd
        {
            get
            {
                return ResourceManager.GetString("Summary_CondRsd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Conductivity.
        /// </summary>
        public static string Summary_Conductivity
        {
            get
            {
                return ResourceManager.GetString("Summary_Conductivity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Conductivity Error.
        /// </summary>
        public static string Summary_ConductivityError
        {
            get
            {
                return ResourceManager.GetString("Summary_ConductivityError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Correlation Coefficient.
        /// </summary>
        public static string Summary_CorrelationCoefficient
        {
            get
            {
                return ResourceManager.GetString("Summary_CorrelationCoefficient", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to greater than and less than.
        /// </summary>
        public static string Summary_GreaterThanAndLessThan
        {
            get
            {
                return ResourceManager.GetString("Summary_GreaterThanAndLessThan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IC RSD.
        /// </summary>
        public static string Summary_IcRsd
        {
            get
            {
                return ResourceManager.GetString("Summary_IcRsd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to KHP recovery.
        /// </summary>
        public static string Summary_KhpRecovery
        {
            get
            {
                return ResourceManager.GetString("Summary_KhpRecovery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Limit Response.
        /// </summary>
        public static string Summary_LimitResponse
        {
            get
            {
                return ResourceManager.GetString("Summary_LimitResponse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LOD.
        /// </summary>
        public static string Summary_Lod
        {
            get
            {
                return ResourceManager.GetString("Summary_Lod", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LOQ.
        /// </summary>
        public static string Summary_Loq
        {
            get
            {
                return ResourceManager.GetString("Summary_Loq", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measured Response.
        /// </summary>
        public static string Summary_MeasuredResponse
        {
            get
            {
                return ResourceManager.GetString("Summary_MeasuredResponse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Methanol recovery.
        /// </summary>
        public static string Summary_MethanolRecovery
        {
            get
            {
                return ResourceManager.GetString("Summary_MethanolRecovery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Constant.
        /// </summary>
        public static string Summary_NewConstant
        {
            get
            {
                return ResourceManager.GetString("Summary_NewConstant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Offset.
        /// </summary>
        public static string Summary_NewOffset
        {
            get
            {
                return ResourceManager.GetString("Summary_NewOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nicotinamide recovery.
        /// </summary>
        public static string Summary_NicotinamideRecovery
        {
            get
            {
                return ResourceManager.GetString("Summary_NicotinamideRecovery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Old Constant.
        /// </summary>
        public static string Summary_OldConstant
        {
            get
            {
                return ResourceManager.GetString("Summary_OldConstant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Old Offset.
        /// </summary>
        public static string Summary_OldOffset
        {
            get
            {
                return ResourceManager.GetString("Summary_OldOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reference Conductivity.
        /// </summary>
        public static string Summary_ReferenceConductivity
        {
            get
            {
                return ResourceManager.GetString("Summary_ReferenceConductivity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reference Resistivity.
        /// </summary>
        public static string Summary_ReferenceResistivity
        {
            get
            {
                return ResourceManager.GetString("Summary_ReferenceResistivity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regression Slope.
        /// </summary>
        public static string Summary_RegressionSlope
        {
            get
            {
                return ResourceManager.GetString("Summary_RegressionSlope", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regression Y-Intercept.
        /// </summary>
        public static string Summary_RegressionYIntercept
        {
            get
            {
                return ResourceManager.GetString("Summary_RegressionYIntercept", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Relative Recovery.
        /// </summary>
        public static string Summary_RelativeRecovery
        {
            get
            {
                return ResourceManager.GetString("Summary_RelativeRecovery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Residual Sum Of Squares.
        /// </summary>
        public static string Summary_ResidualSumOfSquares
        {
            get
            {
                return ResourceManager.GetString("Summary_ResidualSumOfSquares", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resistance.
        /// </summary>
        public static string Summary_Resistance
        {
            get
            {
                return ResourceManager.GetString("Summary_Resistance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resistance Error.
        /// </summary>
        public static string Summary_ResistanceError
        {
            get
            {
                return ResourceManager.GetString("Summary_ResistanceError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Response Efficiency.
        /// </summary>
        public static string Summary_ResponseEfficiency
        {
            get
            {
                return ResourceManager.GetString("Summary_ResponseEfficiency", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to R Squared.
        /// </summary>
        public static string Summary_RSquared
        {
            get
            {
                return ResourceManager.GetString("Summary_RSquared", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample Cell.
        /// </summary>
        public static string Summary_SampleCell
        {
            get
            {
                return ResourceManager.GetString("Summary_SampleCell", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample Standard Deviation.
        /// </summary>
        public static string Summary_SampleStandardDeviation
        {
            get
            {
                return ResourceManager.GetString("Summary_SampleStandardDeviation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample Temperature.
        /// </summary>
        public static string Summary_SampleTemperature
        {
            get
            {
                return ResourceManager.GetString("Summary_SampleTemperature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Square of correlation coef.
        /// </summary>
        public static string Summary_SquareOfCorrelationCoef
        {
            get
            {
                return ResourceManager.GetString("Summary_SquareOfCorrelationCoef", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TC RSD.
        /// </summary>
        public static string Summary_TcRsd
        {
            get
            {
                return ResourceManager.GetString("Summary_TcRsd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Theoretical Response.
        /// </summary>
        public static string Summary_TheoreticalResponse
        {
            get
            {
                return ResourceManager.GetString("Summary_TheoreticalResponse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC.
        /// </summary>
        public static string Summary_Toc
        {
            get
            {
                return ResourceManager.GetString("Summary_Toc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC Regression Slope.
        /// </summary>
        public static string Summary_TocRegressionSlope
        {
            get
            {
                return ResourceManager.GetString("Summary_TocRegressionSlope", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC Rsd.
        /// </summary>
        public static string Summary_TocRsd
        {
            get
            {
                return ResourceManager.GetString("Summary_TocRsd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type: Blank Corrected.
        /// </summary>
        public static string Summary_TypeBlankCorrected
        {
            get
            {
                return ResourceManager.GetString("Summary_TypeBlankCorrected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type: %Diff.
        /// </summary>
        public static string Summary_TypePercentDiff
        {
            get
            {
                return ResourceManager.GetString("Summary_TypePercentDiff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type: RSD.
        /// </summary>
        public static string Summary_TypeRsd
        {
            get
            {
                return ResourceManager.GetString("Summary_TypeRsd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type: Standard.
        /// </summary>
        public static string Summary_TypeStandard
        {
            get
            {
                return ResourceManager.GetString("Summary_TypeStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type: TOC.
        /// </summary>
        public static string Summary_TypeToc
        {
            get
            {
                return ResourceManager.GetString("Summary_TypeToc", resourceCulture);
            }
        }
    }
}
