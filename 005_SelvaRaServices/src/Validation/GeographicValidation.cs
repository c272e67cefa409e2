/*
 * Checks user-entered values for locations, sites, regions, analyzers and analyzer history, and
 * reports problems as localized messages instead of throwing. The three name validators share one
 * pattern. First they check that the name is 1–40 characters long. Only if that passes do they run
 * a case-insensitive duplicate search over the supplied collection, skipping the object being
 * edited. Analyzer checks combine exact-type and same-family serial number matches, and history
 * checks compare calendar days only. No state is kept, so each method depends only on its
 * arguments and the shared range constants.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Objects.Data;
using SelvaRa.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Library.Security;
using System.Security;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Services.Validation
{
    public static class GeographicValidation
    {
        #region Range Properties

        /// <summary>
        /// Shared by location, site and region names, so changing it changes all three validators.
        /// </summary>
        public static readonly Range<int> NameLengthRange = new Range<int>(1, 40);
        /// <summary>
        /// Both bounds are 4. ImportFileValidation also applies this through ValidateSerialNumber.
        /// </summary>
        public static readonly Range<int> SerialNumberLengthRange = new Range<int>(4, 4);
        public static readonly Range<int> AnalyzerNameLengthRange = new Range<int>(0, 25);

        #endregion

        #region Validation Methods

        /// <summary>
        /// Returns at most one message, either a length error or a duplicate error. Passing null
        /// for location excludes nothing, which suits a new entry. For an edit, pass the edited
        /// instance so its own unchanged name is not reported as a duplicate.
        /// </summary>
        public static bool ValidateLocationName(string value, Location location,
            IEnumerable<Location> existingLocations, out IEnumerable<string> errors, string fieldName = null)
        {
            List<string> messages = new List<string>();

            bool valid = StringValidation.ValidateLength(value, NameLengthRange,
                out string lengthError, fieldName);

            if (!valid)
            {
                messages.Add(lengthError);
            }

            // The Count check short-circuits, so a name that fails the length check never triggers
            // the search. The comparison ignores case under invariant culture, so "North" and
            // "NORTH" clash.
            bool exists = messages.Count == 0 && existingLocations.Any(p => p != location &&
                string.Equals(p.Description, value, StringComparison.InvariantCultureIgnoreCase));

            if (exists)
            {
                fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
                messages.Add(string.Format(DsResources.Validation_ValueAlreadyExists, fieldName));
            }

            errors = messages;
            return messages.Count == 0;
        }

        /// <summary>
        /// Same steps as ValidateLocationName, applied to sites.
        /// </summary>
        public static bool ValidateSiteName(string value, Site site,
            IEnumerable<Site> existingSites, out IEnumerable<string> errors, string fieldName = null)
        {
            List<string> messages = new List<string>();

            bool valid = StringValidation.ValidateLength(value, NameLengthRange,
                out string lengthError, fieldName);

            if (!valid)
            {
                messages.Add(lengthError);
            }

            bool exists = messages.Count == 0 && existingSites.Any(p => p != site &&
                string.Equals(p.Description, value, StringComparison.InvariantCultureIgnoreCase));

            if (exists)
            {
                fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
                messages.Add(string.Format(DsResources.Validation_ValueAlreadyExists, fieldName));
            }

            errors = messages;
            return messages.Count == 0;
        }

        /// <summary>
        /// Same steps as ValidateLocationName, applied to regions.
        /// </summary>
        public static bool ValidateRegionName(string value, Region region,
            IEnumerable<Region> existingRegions, out IEnumerable<string> errors, string fieldName = null)
        {
            List<string> messages = new List<string>();

            bool valid = StringValidation.ValidateLength(value, NameLengthRange, out string
                lengthError, fieldName);

            if (!valid)
            {
                var message = lengthError;
                messages.Add(message);
            }

            bool exists = messages.Count == 0 && existingRegions.Any(p => p != region &&
                string.Equals(p.Description, value, StringComparison.InvariantCultureIgnoreCase));

            if (exists)
            {
                fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
                messages.Add(string.Format(DsResources.Validation_ValueAlreadyExists, fieldName));
            }

            errors = messages;
            return messages.Count == 0;
        }

        /// <summary>
        /// The return value reflects only an exact type-and-serial match. A serial shared with a
        /// different type of the same family still sets error to the family message but returns
        /// true, so callers must inspect error as well as the result. Example: an existing analyzer
        /// of another type in the same family with serial "0042" gives alreadyExists false and
        /// nonUnique true, so error is set and the result is true.
        /// </summary>
        public static bool ValidateAnalyzerIsUnique(AnalyzerType type, string serialNumer, Analyzer analyzer,
            IEnumerable<Analyzer> existingAnalyzers, out string error, string fieldName = null)
        {
            error = null;

            // Serial numbers are compared with ==, which is ordinal and case-sensitive.
            bool alreadyExists = existingAnalyzers.Any(p =>
                p != analyzer && p.AnalyzerTypeId == (int) type && p.SerialNumber == serialNumer);

            bool nonUnique = existingAnalyzers.Any(p =>
                p != analyzer && ((AnalyzerType) p.AnalyzerTypeId).Family() == type.Family() && p.SerialNumber == serialNumer);

            if (alreadyExists || nonUnique)
            {
                fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
                // When both conditions hold, the exact-duplicate message takes precedence over the
                // family message.
                error = alreadyExists ? string.Format(DsResources.Validation_ValueAlreadyExists, fieldName)
                    : DsResources.Validation_SerialNumberFamily;
            }

            return !alreadyExists;
        }

        public static bool ValidateSerialNumber(string value, out IEnumerable<string> errors, string fieldName = null)
        {
            var messages = new List<string>();

            if (!StringValidation.ValidateLength(value, SerialNumberLengthRange, out string lengthError, fieldName))
            {
                messages.Add(lengthError);
            }

            errors = messages;
            return messages.Count == 0;
        }

        /// <summary>
        /// None and Dynamic are rejected explicitly. Any other value must be a defined member,
        /// which catches integers cast into the enum, such as (AnalyzerType)999.
        /// </summary>
        public static bool ValidateAnalyzerType(AnalyzerType value, out string error)
        {
            error = null;

            switch (value)
            {
                case AnalyzerType.None:
                    error = DsResources.Validation_AnalyzerTypeNotSelected;
                    break;
                case AnalyzerType.Dynamic:
                    error = DsResources.Validation_AnalyzerTypeInvalid;
                    break;
                default:
                {
                    if (!Enum.IsDefined(typeof(AnalyzerType), value))
                    {
                        error = DsResources.Validation_AnalyzerTypeInvalid;
                    }

                    break;
                }
            }

            return error == null;
        }

        public static bool ValidateAnalyzerName(string value, out string error)
        {
            // No field name is passed, so the message uses StringValidation's default.
            return StringValidation.ValidateLength(value, AnalyzerNameLengthRange, out error);
        }

        /// <summary>
        /// Matches on calendar day only. This overload compares the value argument with the others
        /// and excludes the passed history by reference.
        /// </summary>
        public static bool ValidateHistoryDate(DateTime value, AnalyzerHistory history,
            IEnumerable<AnalyzerHistory> existingHistories, out string error, string fieldName = null)
        {
            // Only the Date part is compared, so entries at 09:00 and 17:30 on the same day count
            // as duplicates.
            error = null;

            bool exists = existingHistories.Any(p =>
                p != history && p.AsOfDate.Date == value.Date);

            if (exists)
            {
                fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
                error = string.Format(DsResources.Validation_ValueAlreadyExists, fieldName);
            }

            return !exists;
        }

        /// <summary>
        /// This overload has no object to exclude. When editing an entry, the caller must leave
        /// that entry's own date out of existingHistories, or the entry will match itself.
        /// </summary>
        public static bool ValidateHistoryDate(DateTime value,
            IEnumerable<DateTime> existingHistories, out string error, string fieldName = null)
        {
            error = null;

            bool exists = existingHistories.Any(p => p.Date == value.Date);

            if (exists)
            {
                fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
                error = string.Format(DsResources.Validation_ValueAlreadyExists, fieldName);
            }

            return !exists;
        }

        #endregion
    }
}
