/*
 * Maps an M500 import file type and an integer version to two pieces of layout data: a byte size
 * for the encrypted form of the file, and an ordered list of M500FileParseTemplate objects
 * describing the sections to read from it. GetEncryptedSize starts from the size that the file
 * type's EncryptedSize extension reports, then replaces it with a fixed value for older versions
 * of six file types. CreateParseTemplates builds a fresh list on each call. For every file type it
 * adds templates in one fixed sequence: an optional Header, the VialData blocks, a Summary, a
 * CompletionStatus that depends on the version, and a closing TCondParams. The two methods share
 * no state, but they test the same version thresholds for the same six file types, so the size and
 * the template list describe the same format version.
 */
using System.Collections.Generic;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Services.Parsing
{
    /// <summary>
    /// Has no fields, so each result depends only on the arguments and on what EncryptedSize and
    /// the M500FileParseTemplate constructor return. The two methods can be called in any order and
    /// any number of times.
    /// </summary>
    public static class M500ParseTemplateFactory
    {
        /// <summary>
        /// Overrides are applied only below a per-type version threshold, so the size for newer
        /// versions always comes from the extension method. Any file type without a case here, and
        /// any version at or above its type's threshold, gets the extension's value unchanged.
        /// Example: MULTI_POINT_CONDUCTIVITY_CALIBRATION at version 101 returns 1600, and at
        /// version 102 returns whatever EncryptedSize() gives for that type.
        /// </summary>
        public static int GetEncryptedSize(Objects.Data.Constants.M500ImportFileType fileType, int version)
        {
            // Computed before the switch so that it is the fallback for every type and version the
            // switch leaves alone. It runs even when a case below replaces it.
            var size = fileType.EncryptedSize();

            // There is no default branch. Types such as SDBS_SUITABILITY, TOC_LINEARITY or the
            // autozero types never reach an assignment and keep the extension's size at every
            // version.
            switch (fileType)
            {
                // Uses threshold 102, the same version from which CreateParseTemplates adds a
                // CompletionStatus template for this type. Moving one boundary without the other
                // would pair a size and a template list from different versions.
                case Objects.Data.Constants.M500ImportFileType.MULTI_POINT_CONDUCTIVITY_CALIBRATION:
                    // The test is a strict less-than, so version 102 itself takes the extension's
                    // size. Versions such as 0 or negative numbers also fall below the threshold
                    // and get 1600.
                    if (version < 102)
                        size = 1600;
                    // C# does not allow a non-empty case to fall into the next, so each type's
                    // override is isolated by its break.
                    break;
                // Has three size tiers instead of two: below 102, exactly 102, and 103 or above.
                // These line up with CreateParseTemplates, where 102 adds CompletionStatus and 103
                // switches the vial block to the eight-field layout.
                case Objects.Data.Constants.M500ImportFileType.SINGLE_POINT_SAMPLE_CONDUCTIVITY_CALIBRATION:
                    // Written as two separate if statements rather than else-if. Because "version
                    // < 102" and "version == 102" can never both be true, at most one assignment
                    // runs. Example: version 100 gives 608, version 102 gives 640, and version 103
                    // gives EncryptedSize().
                    if (version < 102)
                        size = 608;
                    // Only an exact match on 102 applies here. Any version above 102 skips both
                    // tests and keeps the extension's value.
                    if (version == 102)
                        size = 640;
                    break;
                // Uses the lower threshold 101. Version 100 gives 1520, and 101 and up give the
                // extension's size. CreateParseTemplates adds CompletionStatus for this type from
                // 101 as well.
                case Objects.Data.Constants.M500ImportFileType.SAMPLE_CONDUCTIVITY_VERIFICATION:
                    // Strict less-than again: version 101 is already on the extension's size.
                    if (version < 101)
                        size = 1520;
                    break;
                // Shares threshold 101 with SAMPLE_CONDUCTIVITY_VERIFICATION but has its own
                // legacy size, 1536 rather than 1520. Its template list matches that type's list
                // except for the Summary template's number (5 instead of 4).
                case Objects.Data.Constants.M500ImportFileType.CELL_CALIBRATION_VERIFICATION:
                    if (version < 101)
                        size = 1536;
                    break;
                // The only type here with threshold 103. Versions 102 and below use 2128.
                // CreateParseTemplates adds CompletionStatus for this type only from 103.
                case Objects.Data.Constants.M500ImportFileType.CONDUCTIVITY_LINEARITY:
                    if (version < 103)
                        size = 2128;
                    break;
                // Versions below 102 use 1504. The sibling type SDBS_SUITABILITY has no case here
                // and keeps the extension's size at every version.
                case Objects.Data.Constants.M500ImportFileType.SDBS_SUITABILITY_WITH_CONDUCTIVITY:
                    if (version < 102)
                        size = 1504;
                    break;
            }

            // The value is returned as it stands; this method adds no range check of its own on
            // either the extension's value or the overrides.
            return size;
        }

        /// <summary>
        /// Because a new list and new template objects are created on every call, a caller may
        /// reorder or change the result without affecting later calls. A file type without a case
        /// yields an empty list, not null, so callers can iterate without a null check but must
        /// handle Count == 0. The version only changes the result for the six file types that
        /// GetEncryptedSize also overrides.
        /// </summary>
        public static List<Objects.Parsing.M500FileParseTemplate> CreateParseTemplates(Objects.Data.Constants.M500ImportFileType fileType, int version)
        {
            // Starts empty and stays empty when no case below matches the file type.
            var templates = new List<Objects.Parsing.M500FileParseTemplate>();

            // Every case follows the same order: Header where present, then VialData blocks, then
            // Summary, then CompletionStatus when the version allows, and TCondParams last.
            // Keeping TCondParams at the end in each branch means a version-gated insert never
            // changes which template is final.
            switch (fileType)
            {
                // Builds a Header, two vial blocks (a blank and then a check standard), a Summary
                // and TCondParams, with no version dependence and no size override in
                // GetEncryptedSize.
                case Objects.Data.Constants.M500ImportFileType.ACCURACY_PRECISION_VERIFICATION:
                    // Header, Summary, TCondParams and CompletionStatus templates here use the
                    // three-argument constructor: template type, a number, and a one-field list
                    // with no label or sample type. This Header passes 2; TOC_LINEARITY's Header
                    // passes 3.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Header,
                            2,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Header
                            }));

                    // Vial templates use the six-argument form: template type, a number, the
                    // ordered field list, a label string, a second number and a SampleType.
                    // RepTime, TOC, IC, TC is the four-field set shared by the TOC blocks across
                    // cases, and its order is kept the same everywhere it appears.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // Has the same fields as the blank above but passes 7 instead of 4, with
                    // SampleType.CheckStandard. The label "500 ppb TOC" also appears in other
                    // cases with Standard, TOC_Validation and Rss, so the label alone does not fix
                    // the sample type.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            7,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "500 ppb TOC",
                            1,
                            Objects.Data.Constants.SampleType.CheckStandard));

                    // A Summary template carries only the Summary field. Its number differs by
                    // file type (4 here, and values from 2 to 25 elsewhere).
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.Summary,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.Summary
                           }));

                    // Every case closes with this same template: TCondParams, the number 1, and
                    // the single TCondParams field.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Leaves the list at five templates for this type, whatever the version.
                    break;
                // Uses conductivity fields (TCond, Temp, RCond) instead of TOC fields. This is the
                // first case where the number of templates depends on the version.
                case Objects.Data.Constants.M500ImportFileType.SAMPLE_CONDUCTIVITY_VERIFICATION:
                    // The "Rinse" block has four conductivity fields with no Timestamp, passes 10
                    // as its first number and 0 as its second, and uses SampleType.Blank. A second
                    // number of 0 also appears only for "Online" and "Resistance".
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            10,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond
                            },
                            "Rinse",
                            0,
                            Objects.Data.Constants.SampleType.Blank));

                    // Puts Timestamp in front of the four conductivity fields, giving five, so
                    // this block's field layout differs from the rinse block above even though
                    // both are VialData.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            7,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Timestamp,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond
                            },
                            "Conductivity Standard",
                            1,
                            Objects.Data.Constants.SampleType.Cond_Verification));

                    // This Summary passes 4. CELL_CALIBRATION_VERIFICATION builds the same list
                    // with 5 here.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // From 101 this adds CompletionStatus, the version from which GetEncryptedSize
                    // stops using 1520. Example: version 100 yields four templates (Rinse,
                    // Conductivity Standard, Summary, TCondParams). Version 101 yields five, with
                    // CompletionStatus fourth.
                    if (version >= 101)
                    {
                        // CompletionStatus always passes 3 and is inserted after Summary and
                        // before TCondParams in every case that has it.
                        templates.Add(new Objects.Parsing.M500FileParseTemplate(
                              Objects.Data.Constants.M500FileParseTemplateType.CompletionStatus,
                              3,
                              new List<Objects.Data.Constants.M500FieldType>
                              {
                                  Objects.Data.Constants.M500FieldType.Completion_Status
                              }));
                    }

                    // Added after the optional CompletionStatus so that it stays last on both
                    // sides of the version gate.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                           1,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.TCondParams
                           }));

                    // Ends a list of four or five templates, depending on the version.
                    break;
                // Builds five vial blocks labelled "Linearity Standard 1" to "Linearity Standard
                // 5", identical apart from the label, each with SampleType.TOC_Calibration. They
                // are followed by Summary, CompletionStatus from version 103, and TCondParams.
                case Objects.Data.Constants.M500ImportFileType.CONDUCTIVITY_LINEARITY:
                    // Version_Key takes the first place in the field list, where other
                    // conductivity blocks have Timestamp or nothing. It is followed by RepTime,
                    // TCond, Temp and RCond, for five fields in all.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Version_Key,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond
                            },
                            "Linearity Standard 1",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Calibration));

                    // Second linearity block; only the label differs from the first.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Version_Key,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond
                            },
                            "Linearity Standard 2",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Calibration));

                    // Third linearity block; same arguments apart from the label.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Version_Key,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond
                            },
                            "Linearity Standard 3",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Calibration));

                    // Fourth linearity block; same arguments apart from the label.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Version_Key,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond
                            },
                            "Linearity Standard 4",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Calibration));

                    // Fifth and last linearity block; a sixth standard would need another template
                    // added here, before the Summary.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Version_Key,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond
                            },
                            "Linearity Standard 5",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Calibration));

                    // This Summary passes 6.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            6,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // Uses threshold 103 here, where other types use 101 or 102, matching the 2128
                    // size override in GetEncryptedSize. Example: version 102 yields seven
                    // templates (five vial blocks, Summary, TCondParams). Version 103 yields
                    // eight.
                    if (version >= 103)
                    {
                        // Same CompletionStatus form as in the other cases: number 3 and the
                        // single Completion_Status field.
                        templates.Add(new Objects.Parsing.M500FileParseTemplate(
                              Objects.Data.Constants.M500FileParseTemplateType.CompletionStatus,
                              3,
                              new List<Objects.Data.Constants.M500FieldType>
                              {
                                  Objects.Data.Constants.M500FieldType.Completion_Status
                              }));
                    }

                    // Closes the list whether or not CompletionStatus was added.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends with seven or eight templates, depending on the version.
                    break;
                // Builds a Header, five TOC standard blocks, a blank, a Summary and TCondParams.
                // Neither the list nor the encrypted size depends on the version for this type.
                case Objects.Data.Constants.M500ImportFileType.TOC_LINEARITY:
                    // This Header passes 3, while the other Header cases pass 2.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Header,
                            3,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Header
                            }));

                    // All five standard blocks share the TOC field set, the first number 4, the
                    // second number 1 and SampleType.Standard; only the label separates them.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "250 ppb TOC",
                            1,
                            Objects.Data.Constants.SampleType.Standard));

                    // Second standard; differs from the first only by its label.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TOC,
                               Objects.Data.Constants.M500FieldType.IC,
                               Objects.Data.Constants.M500FieldType.TC
                           },
                           "500 ppb TOC",
                           1,
                           Objects.Data.Constants.SampleType.Standard));

                    // Third standard; differs from the first only by its label.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TOC,
                               Objects.Data.Constants.M500FieldType.IC,
                               Objects.Data.Constants.M500FieldType.TC
                           },
                           "750 ppb TOC",
                           1,
                           Objects.Data.Constants.SampleType.Standard));

                    // Fourth standard; differs from the first only by its label.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TOC,
                               Objects.Data.Constants.M500FieldType.IC,
                               Objects.Data.Constants.M500FieldType.TC
                           },
                           "1 ppm TOC",
                           1,
                           Objects.Data.Constants.SampleType.Standard));

                    // Fifth standard, with the label "1.25 ppm TOC"; the other arguments are the
                    // same as the standards above.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.VialData,
                          4,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.RepTime,
                              Objects.Data.Constants.M500FieldType.TOC,
                              Objects.Data.Constants.M500FieldType.IC,
                              Objects.Data.Constants.M500FieldType.TC
                          },
                          "1.25 ppm TOC",
                          1,
                          Objects.Data.Constants.SampleType.Standard));

                    // Here the blank comes after the standards rather than first, as it does in
                    // ACCURACY_PRECISION_VERIFICATION, SYSTEM_SUITABILITY and other cases. It also
                    // passes 11 instead of 4.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            11,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // This Summary passes 9.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            9,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // Gives seven vial blocks plus Header, Summary and TCondParams: nine templates
                    // in all.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                           1,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.TCondParams
                           }));

                    // Ends the TOC_LINEARITY list with no version-gated entries.
                    break;
                // Builds three calibration blocks, a Summary passing 18, CompletionStatus from
                // version 102, and TCondParams.
                case Objects.Data.Constants.M500ImportFileType.MULTI_POINT_CONDUCTIVITY_CALIBRATION:
                    // Each block has eight fields: Timestamp, RepTime, TCond, Temp, RCond, then
                    // Expected, Adjusted and Percent_Diff. The comma after Percent_Diff is allowed
                    // by C# collection initializers and does not add an entry.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Timestamp,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff,
                            },
                            "Cal Standard 1",
                            1,
                            Objects.Data.Constants.SampleType.Cond_Calibration));

                    // Second calibration standard; only the label differs from the first.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Timestamp,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff,
                            },
                            "Cal Standard 2",
                            1,
                            Objects.Data.Constants.SampleType.Cond_Calibration));

                    // Third calibration standard; same eight fields and arguments as the other
                    // two.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Timestamp,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff,
                            },
                            "Cal Standard 3",
                            1,
                            Objects.Data.Constants.SampleType.Cond_Calibration));

                    // This Summary passes 18, the same number SINGLE_POINT_TOC_CALIBRATION uses.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            18,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // The gate at 102 matches the 1600-byte override in GetEncryptedSize. Example:
                    // version 101 yields five templates (three vial blocks, Summary, TCondParams).
                    // Version 102 yields six, with CompletionStatus fifth.
                    if (version >= 102)
                    {
                        // Inserted between Summary and TCondParams, like every CompletionStatus.
                        templates.Add(new Objects.Parsing.M500FileParseTemplate(
                              Objects.Data.Constants.M500FileParseTemplateType.CompletionStatus,
                              3,
                              new List<Objects.Data.Constants.M500FieldType>
                              {
                                  Objects.Data.Constants.M500FieldType.Completion_Status
                              }));
                    }

                    // Stays last whether or not the gate above added a template.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends with five or six templates, depending on the version.
                    break;
                // Builds six vial blocks in the order "Cal Blank 1", "Rw Blank", "1.5 ppm TOC",
                // "Rw Blank", "1 ppm TOC", "500 ppb TOC", each with seven fields. They are
                // followed by Summary and TCondParams, with no version gate.
                case Objects.Data.Constants.M500ImportFileType.MULTI_POINT_TOC_CALIBRATION:
                    // The seven fields are the TOC set (RepTime, TOC, IC, TC) followed by
                    // Expected, Adjusted and Percent_Diff. SINGLE_POINT_TOC_CALIBRATION uses the
                    // same list.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TOC,
                               Objects.Data.Constants.M500FieldType.IC,
                               Objects.Data.Constants.M500FieldType.TC,
                               Objects.Data.Constants.M500FieldType.Expected,
                               Objects.Data.Constants.M500FieldType.Adjusted,
                               Objects.Data.Constants.M500FieldType.Percent_Diff
                           },
                           "Cal Blank 1",
                           1,
                           Objects.Data.Constants.SampleType.Blank));

                    // The first of two "Rw Blank" templates in this case. Both have identical
                    // arguments, so they can be told apart only by their position in the returned
                    // list.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TOC,
                               Objects.Data.Constants.M500FieldType.IC,
                               Objects.Data.Constants.M500FieldType.TC,
                               Objects.Data.Constants.M500FieldType.Expected,
                               Objects.Data.Constants.M500FieldType.Adjusted,
                               Objects.Data.Constants.M500FieldType.Percent_Diff
                           },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // The first validation standard, with SampleType.TOC_Validation and otherwise
                    // the same arguments as the blanks around it.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff
                            },
                            "1.5 ppm TOC",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Validation));

                    // The second "Rw Blank", identical to the first; it sits between the two
                    // validation standards.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // The second validation standard.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff
                            },
                            "1 ppm TOC",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Validation));

                    // Writing the list as "new List<...>()" with parentheses before the
                    // initializer builds the same list as the form without them.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>()
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff
                            },
                            "500 ppb TOC",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Validation));

                    // This Summary passes 25, the largest Summary number in the factory.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.Summary,
                           25,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.Summary
                           }));

                    // Gives eight templates in all for this type.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends the MULTI_POINT_TOC_CALIBRATION list.
                    break;
                // Builds one vial block, a Summary and TCondParams, with no version dependence.
                case Objects.Data.Constants.M500ImportFileType.ONLINE_TOC_LOD_LOQ:
                    // Its first number, 30, is the largest of any vial block. The second number is
                    // 0, with the label "Online" and SampleType.Standard.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            30,
                            new List<Objects.Data.Constants.M500FieldType>()
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "Online",
                            0,
                            Objects.Data.Constants.SampleType.Standard));

                    // This Summary passes 2.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.Summary,
                           2,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.Summary
                           }));

                    // Gives three templates in all for this type.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends the ONLINE_TOC_LOD_LOQ list.
                    break;
                // Has no vial blocks at all; only a Summary and TCondParams.
                case Objects.Data.Constants.M500ImportFileType.RESISTANCE_VERIFICATION:
                    // The only Summary built with the six-argument constructor, carrying the label
                    // "Resistance", 0 and SampleType.Nist_Resistor. The field list is still just
                    // Summary.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            6,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            },
                            "Resistance",
                            0,
                            Objects.Data.Constants.SampleType.Nist_Resistor));

                    // Makes two templates in all for this type.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));

                    // Ends the RESISTANCE_VERIFICATION list.
                    break;
                // Builds a blank and then two SampleType.Specificity blocks, followed by Summary
                // (2) and TCondParams. ROBUSTNESS produces the same list except that its Summary
                // passes 5.
                case Objects.Data.Constants.M500ImportFileType.SYSTEM_SUITABILITY:
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // The labels "500 ppb Rs" and "500 ppb Rss" differ only by the final letter
                    // and are kept as exact strings.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TOC,
                               Objects.Data.Constants.M500FieldType.IC,
                               Objects.Data.Constants.M500FieldType.TC
                           },
                            "500 ppb Rs",
                            1,
                            Objects.Data.Constants.SampleType.Specificity));

                    // Second Specificity block; apart from its label, the same as the one above.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "500 ppb Rss",
                            1,
                            Objects.Data.Constants.SampleType.Specificity));

                    // This Summary passes 2.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            2,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // Gives five templates for this type at every version.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends the SYSTEM_SUITABILITY list.
                    break;
                // Builds the same sequence as SAMPLE_CONDUCTIVITY_VERIFICATION, with a Rinse
                // block, a Conductivity Standard block, Summary, CompletionStatus from 101, and
                // TCondParams. Only its Summary number differs.
                case Objects.Data.Constants.M500ImportFileType.CELL_CALIBRATION_VERIFICATION:
                    // Passes 10 and 0 with SampleType.Blank and the four conductivity fields
                    // without Timestamp, as the SAMPLE_CONDUCTIVITY_VERIFICATION rinse block does.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           10,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TCond,
                               Objects.Data.Constants.M500FieldType.Temp,
                               Objects.Data.Constants.M500FieldType.RCond
                           },
                           "Rinse",
                           0,
                           Objects.Data.Constants.SampleType.Blank));

                    // Passes 7 and 1 with five fields led by Timestamp.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            7,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Timestamp,
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TCond,
                                Objects.Data.Constants.M500FieldType.Temp,
                                Objects.Data.Constants.M500FieldType.RCond
                            },
                            "Conductivity Standard",
                            1,
                            Objects.Data.Constants.SampleType.Cond_Verification));

                    // Passes 5 here, where SAMPLE_CONDUCTIVITY_VERIFICATION passes 4.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            5,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // The gate at 101 matches the 1536-byte override in GetEncryptedSize. Example:
                    // version 100 yields four templates, and version 101 yields five.
                    if (version >= 101)
                    {
                        // Placed fourth when present, ahead of TCondParams.
                        templates.Add(new Objects.Parsing.M500FileParseTemplate(
                              Objects.Data.Constants.M500FileParseTemplateType.CompletionStatus,
                              3,
                              new List<Objects.Data.Constants.M500FieldType>
                              {
                                  Objects.Data.Constants.M500FieldType.Completion_Status
                              }));
                    }

                    // Closes the list on both sides of the version gate.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                           1,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.TCondParams
                           }));

                    // Ends with four or five templates, depending on the version.
                    break;
                // Builds a Header, a Summary and TCondParams with no VialData template. A caller
                // that looks for vial blocks in this list finds none.
                case Objects.Data.Constants.M500ImportFileType.TOC_AUTOZERO:
                    // Header passing 2, like ACCURACY_PRECISION_VERIFICATION and
                    // SINGLE_POINT_TOC_CALIBRATION.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Header,
                            2,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Header
                            }));

                    // This Summary passes 2.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            2,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // Gives three templates in all.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));

                    // Ends the TOC_AUTOZERO list.
                    break;
                // Mixes TOC and conductivity blocks: a blank and "500 ppb TOC" with TOC fields,
                // then "KCl standard" with conductivity fields. They are followed by Summary (10),
                // CompletionStatus from 102, and TCondParams.
                case Objects.Data.Constants.M500ImportFileType.SDBS_SUITABILITY_WITH_CONDUCTIVITY:
                    // The blank uses the same arguments as the blanks in SDBS_SUITABILITY,
                    // SYSTEM_SUITABILITY and ROBUSTNESS.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // Passes 6 as its first number and 3 as its second, the only vial blocks with
                    // a second number of 3. SDBS_SUITABILITY repeats this block exactly.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            6,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "500 ppb TOC",
                            3,
                            Objects.Data.Constants.SampleType.Standard));

                    // The conductivity block: Timestamp plus the four conductivity fields, passing
                    // 4 and 1, with SampleType.Cond_Validation.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.Timestamp,
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TCond,
                               Objects.Data.Constants.M500FieldType.Temp,
                               Objects.Data.Constants.M500FieldType.RCond
                           },
                           "KCl standard",
                           1,
                           Objects.Data.Constants.SampleType.Cond_Validation));

                    // This Summary passes 10. SDBS_SUITABILITY, which has no KCl block, passes 4.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.Summary,
                           10,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.Summary
                           }));

                    // The gate at 102 matches the 1504-byte override in GetEncryptedSize. Example:
                    // version 101 yields five templates, and version 102 yields six, with
                    // CompletionStatus fifth.
                    if (version >= 102)
                    {
                        // Same form as every other CompletionStatus: number 3 and the single
                        // Completion_Status field.
                        templates.Add(new Objects.Parsing.M500FileParseTemplate(
                              Objects.Data.Constants.M500FileParseTemplateType.CompletionStatus,
                              3,
                              new List<Objects.Data.Constants.M500FieldType>
                              {
                                  Objects.Data.Constants.M500FieldType.Completion_Status
                              }));
                    }

                    // Stays the final template on both sides of the gate.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends with five or six templates, depending on the version.
                    break;
                // Matches the first two blocks of SDBS_SUITABILITY_WITH_CONDUCTIVITY but has no
                // KCl block and no CompletionStatus at any version, and its Summary passes 4.
                case Objects.Data.Constants.M500ImportFileType.SDBS_SUITABILITY:
                    // Blank block with the TOC field set, passing 4 and 1.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // Passes 6 and 3, the same arguments as in the conductivity variant above.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            6,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "500 ppb TOC",
                            3,
                            Objects.Data.Constants.SampleType.Standard));

                    // This Summary passes 4.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.Summary,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.Summary
                           }));

                    // Gives four templates for this type at every version.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends the SDBS_SUITABILITY list.
                    break;
                // Has two independent version gates: 103 chooses the vial block's field layout,
                // and 102 adds CompletionStatus. Example: version 101 yields three templates
                // (five-field vial block, Summary, TCondParams). Version 102 yields four, with
                // CompletionStatus. Version 103 yields four, with the eight-field vial block.
                case Objects.Data.Constants.M500ImportFileType.SINGLE_POINT_SAMPLE_CONDUCTIVITY_CALIBRATION:
                    // Exactly one of the two "Cal Standard" blocks is added. Both use the same
                    // label, numbers and SampleType.Cond_Calibration and differ only in their
                    // fields.
                    if (version >= 103)
                    {
                        // Uses the eight-field layout, the same as the
                        // MULTI_POINT_CONDUCTIVITY_CALIBRATION blocks: Timestamp, conductivity
                        // fields, then Expected, Adjusted and Percent_Diff.
                        templates.Add(new Objects.Parsing.M500FileParseTemplate(
                                Objects.Data.Constants.M500FileParseTemplateType.VialData,
                                4,
                                new List<Objects.Data.Constants.M500FieldType>
                                {
                                    Objects.Data.Constants.M500FieldType.Timestamp,
                                    Objects.Data.Constants.M500FieldType.RepTime,
                                    Objects.Data.Constants.M500FieldType.TCond,
                                    Objects.Data.Constants.M500FieldType.Temp,
                                    Objects.Data.Constants.M500FieldType.RCond,
                                    Objects.Data.Constants.M500FieldType.Expected,
                                    Objects.Data.Constants.M500FieldType.Adjusted,
                                    Objects.Data.Constants.M500FieldType.Percent_Diff
                                },
                                "Cal Standard",
                                1,
                                Objects.Data.Constants.SampleType.Cond_Calibration));
                    }
                    else
                    {
                        // Uses the five-field layout for versions below 103, with no Expected,
                        // Adjusted or Percent_Diff.
                        templates.Add(new Objects.Parsing.M500FileParseTemplate(
                                Objects.Data.Constants.M500FileParseTemplateType.VialData,
                                4,
                                new List<Objects.Data.Constants.M500FieldType>
                                {
                                    Objects.Data.Constants.M500FieldType.Timestamp,
                                    Objects.Data.Constants.M500FieldType.RepTime,
                                    Objects.Data.Constants.M500FieldType.TCond,
                                    Objects.Data.Constants.M500FieldType.Temp,
                                    Objects.Data.Constants.M500FieldType.RCond
                                },
                                "Cal Standard",
                                1,
                                Objects.Data.Constants.SampleType.Cond_Calibration));
                    }

                    // This Summary passes 8.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            8,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // This check runs after, and separately from, the 103 branch above, so from
                    // 103 both the eight-field block and CompletionStatus apply. Version 102 gets
                    // CompletionStatus with the five-field block.
                    if (version >= 102)
                    {
                        // Comes after Summary and before TCondParams, as everywhere else.
                        templates.Add(new Objects.Parsing.M500FileParseTemplate(
                              Objects.Data.Constants.M500FileParseTemplateType.CompletionStatus,
                              3,
                              new List<Objects.Data.Constants.M500FieldType>
                              {
                                  Objects.Data.Constants.M500FieldType.Completion_Status
                              }));
                    }

                    // Remains the last template for every version.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                           1,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.TCondParams
                           }));

                    // Ends with three or four templates, depending on the version.
                    break;
                // Builds a Header, three seven-field vial blocks (the same as the first three of
                // MULTI_POINT_TOC_CALIBRATION), Summary (18) and TCondParams, with no version
                // dependence.
                case Objects.Data.Constants.M500ImportFileType.SINGLE_POINT_TOC_CALIBRATION:
                    // Header passing 2.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Header,
                            2,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Header
                            }));

                    // "Cal Blank 1" with the seven-field TOC calibration list and
                    // SampleType.Blank.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff
                            },
                            "Cal Blank 1",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // "Rw Blank" with the same arguments as its counterparts in
                    // MULTI_POINT_TOC_CALIBRATION.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // "1.5 ppm TOC" with SampleType.TOC_Validation; it is the only validation
                    // block in this case.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC,
                                Objects.Data.Constants.M500FieldType.Expected,
                                Objects.Data.Constants.M500FieldType.Adjusted,
                                Objects.Data.Constants.M500FieldType.Percent_Diff
                            },
                            "1.5 ppm TOC",
                            1,
                            Objects.Data.Constants.SampleType.TOC_Validation));

                    // This Summary passes 18, the same number used by
                    // MULTI_POINT_CONDUCTIVITY_CALIBRATION.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            18,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // Gives six templates in all for this type.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends the SINGLE_POINT_TOC_CALIBRATION list.
                    break;
                // Builds a blank and then three blocks that all use SampleType.Rss, labelled "500
                // ppb MeOH", "500 ppb Nic" and "500 ppb TOC". They are followed by Summary (6) and
                // TCondParams.
                case Objects.Data.Constants.M500ImportFileType.SPECIFICITY:
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // First Rss block; TOC field set, passing 4 and 1.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "500 ppb MeOH",
                            1,
                            Objects.Data.Constants.SampleType.Rss));

                    // Second Rss block; only the label differs from the first.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "500 ppb Nic",
                            1,
                            Objects.Data.Constants.SampleType.Rss));

                    // Third Rss block. It shares the "500 ppb TOC" label with other cases but uses
                    // SampleType.Rss here.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "500 ppb TOC",
                            1,
                            Objects.Data.Constants.SampleType.Rss));

                    // This Summary passes 6.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            6,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // Gives six templates in all for this type.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                           1,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.TCondParams
                           }));

                    // Ends the SPECIFICITY list.
                    break;
                // Builds the same vial blocks as SYSTEM_SUITABILITY, a blank and then "500 ppb Rs"
                // and "500 ppb Rss" as Specificity, but its Summary passes 5 instead of 2.
                case Objects.Data.Constants.M500ImportFileType.ROBUSTNESS:
                    // Blank block, identical to SYSTEM_SUITABILITY's.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "Rw Blank",
                            1,
                            Objects.Data.Constants.SampleType.Blank));

                    // The "500 ppb Rs" block, with SampleType.Specificity.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                           Objects.Data.Constants.M500FileParseTemplateType.VialData,
                           4,
                           new List<Objects.Data.Constants.M500FieldType>
                           {
                               Objects.Data.Constants.M500FieldType.RepTime,
                               Objects.Data.Constants.M500FieldType.TOC,
                               Objects.Data.Constants.M500FieldType.IC,
                               Objects.Data.Constants.M500FieldType.TC
                           },
                            "500 ppb Rs",
                            1,
                            Objects.Data.Constants.SampleType.Specificity));

                    // The "500 ppb Rss" block, with SampleType.Specificity.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.VialData,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.RepTime,
                                Objects.Data.Constants.M500FieldType.TOC,
                                Objects.Data.Constants.M500FieldType.IC,
                                Objects.Data.Constants.M500FieldType.TC
                            },
                            "500 ppb Rss",
                            1,
                            Objects.Data.Constants.SampleType.Specificity));

                    // This Summary passes 5; it is the only difference from the SYSTEM_SUITABILITY
                    // list.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            5,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // Gives five templates in all for this type.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));

                    // Ends the ROBUSTNESS list.
                    break;
                // Builds only a Summary and TCondParams, with no Header or vial blocks.
                case Objects.Data.Constants.M500ImportFileType.SAMPLE_CONDUCTIVITY_AUTOZERO:
                    // This Summary passes 4. TC_IC_CONDUCTIVITY_AUTOZERO builds the same two
                    // templates with 2.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            4,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // Gives two templates for this type.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends the SAMPLE_CONDUCTIVITY_AUTOZERO list.
                    break;
                // Builds the same two-template shape as SAMPLE_CONDUCTIVITY_AUTOZERO: a Summary
                // and TCondParams.
                case Objects.Data.Constants.M500ImportFileType.TC_IC_CONDUCTIVITY_AUTOZERO:
                    // This Summary passes 2.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                            Objects.Data.Constants.M500FileParseTemplateType.Summary,
                            2,
                            new List<Objects.Data.Constants.M500FieldType>
                            {
                                Objects.Data.Constants.M500FieldType.Summary
                            }));

                    // The last template, as in every other case.
                    templates.Add(new Objects.Parsing.M500FileParseTemplate(
                          Objects.Data.Constants.M500FileParseTemplateType.TCondParams,
                          1,
                          new List<Objects.Data.Constants.M500FieldType>
                          {
                              Objects.Data.Constants.M500FieldType.TCondParams
                          }));
                    // Ends the last case. Any file type not matched above leaves the list empty.
                    break;
            }

            // The caller receives the only reference to this list. It is empty when the file type
            // has no case, and it never holds a CompletionStatus for versions below that type's
            // threshold.
            return templates;
        }
    }
}
