/*
 * Turns the non-blank rows of an instrument export into a DP900ProtocolRecord. Vial rows sit
 * between the group header and the first signature or summary header. Those vials are grouped by
 * vial number and matched by position against known group-name layouts; a match gives a system
 * protocol, and anything else falls back to a user grab protocol. Signature triplets and summary
 * sections are then appended. Separately, IsValidation spots a combined validation file, and
 * ParseValidationProtocols splits its raw lines into four row lists. The only shared state is the
 * read-only key list and format strings.
 */
using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.DP900;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Services.Import.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SelvaRa.Services.Parsing
{
	public static class DP900Parser
	{
		/// <summary>
		/// Headers that open summary sections. Each entry is a regex fragment placed into
		/// SummaryKeyFormat, and the last one matches a concentration header such as "0.5 ppm IC".
		/// ParseSummaryGroups returns one group per entry in this order, and
		/// ParseValidationProtocols reads groups 0 to 5 by index, so the first six entries must
		/// keep their positions.
		/// </summary>
		private static readonly IEnumerable<string> SummaryKeys = new List<string>
		{
			"Robustness",
			"Accuracy",
			"Precision",
			"Specificity",
			"Linearity",
			"LOD/LOQ",
			"JPProtocol",
			"Suitability",
			"TC Calibration",
			"IC Calibration",
			"TOC Verification",
			"IC Verification",
			"Autoreagent Verification",
			"Peak Times",
			"-?(?:\\d+\\.?\\d*|\\.\\d+)\\s+pp[bm]\\s+IC" // 0, 0.0, .0... compared to just "ppb\\s+IC"
		}.AsReadOnly();

		/// <summary>
		/// A row is a header when, after leading whitespace, the key is followed either by a colon
		/// and anything, or by nothing but whitespace. For example, "Accuracy: 3 reps" and "
		/// Accuracy  " match, but "Accuracy Std,5" does not.
		/// </summary>
		private const string SummaryKeyFormat = @"^\s*(?:{0}:.*|{0}\s*$)";
		/// <summary>
		/// Besides finding signature rows, this pattern marks the end of the vial region in
		/// CreateProtocolRecord.
		/// </summary>
		private const string SignatureKey = @"^\s*Signature:.*";

		public static DP900ProtocolRecord CreateProtocolRecord(List<string> rows, TimeZoneInfo timeZone)
		{
			// Blank rows are dropped first, so rows[1] below is the second non-blank row; fewer
			// than two non-blank rows throws.
			rows = rows.Where(p => !string.IsNullOrWhiteSpace(p)).ToList();

			string fileType = rows[1].Contains("5310C")
				? "DataPro 5310C"
				: "DataPro 900";

			// Reading skips to the group header row, steps past the header itself, and stops at
			// the first signature row or summary header.
			var vialRecords = ImportUtilities.GetRecords<DP900VialRecord>(rows.SkipWhile(row => !Regex.IsMatch(row, @"^\s*Group\s*Name,Group\s*Type,Lot\s*Number,Vials,Reps,Rej.*"))
				.Skip(1)
				.TakeWhile(row => !Regex.IsMatch(row, SignatureKey) && !IsSummaryKey(row)), timeZone, true, null, false, false);

			// CreateSystemProtocol returns null when no known layout matches, and only then is the
			// vials' own group type used to build a user protocol.
			DP900ProtocolRecord protocolRecord = CreateSystemProtocol(rows, vialRecords, timeZone)
				?? CreateUserProtocol(vialRecords, fileType);

			// The distinct group names let CoerceDescription substitute the actual SDBS vial name
			// into summary labels.
			var vialNames = vialRecords.Select(p => p.GroupName).Distinct();

			protocolRecord?.Signatures.AddRange(ParseSignatureRecords(rows, timeZone));
			protocolRecord?.SummaryData.AddRange(CreateSummaryData(rows, vialNames));

			return protocolRecord;
		}

		/// <summary>
		/// GroupBy keeps groups in order of each vial number's first appearance, without sorting.
		/// DetectFileInfo and the sample-type loop match groups purely by position, so the vial
		/// rows must appear in protocol order.
		/// </summary>
		private static DP900ProtocolRecord CreateSystemProtocol(List<string> rows, IEnumerable<DP900VialRecord> vialRecords, TimeZoneInfo timeZone)
		{
			var groups = vialRecords.GroupBy(x => x.VialNum).ToList();
			DP900FileInfo fi = DetectFileInfo(groups);
			DP900ProtocolRecord protocolRecord = null;

			if (fi != null)
			{
				protocolRecord = new DP900ProtocolRecord
				{
					ProtocolTypeId = fi.ProtocolType,
					Name = fi.ProtocolName,
					Passed = IsSystemProtocolPassed(fi, rows)
				};

				PopulateTimestampsFromVials(protocolRecord, vialRecords); // for system & validation protocols default to timestamps from file unless below overrides them
				// Only calibration files carry explicit start and end rows that replace the
				// vial-derived range.
				if (fi.ProtocolType == ProtocolType.Calibration)
					PopulateCalibrationTimestamps(rows, protocolRecord, timeZone);
				
				// Every DP900FileInfo returned by DetectFileInfo has exactly one sample type per
				// group (none for zero groups), so index i labels every vial of the i-th group.
				for (var i = 0; i < fi.SampleTypes.Count; i++)
				{
					groups[i].ToList().ForEach(x => x.SampleTypeId = fi.SampleTypes[i]);
				}

				protocolRecord.VialGroups.AddRange(groups);
			}

			return protocolRecord;
		}

		/// <summary>
		/// Unlike the system path, groups here are sorted by vial number, and each group's sample
		/// type comes from the group type of its first vial.
		/// </summary>
		private static DP900ProtocolRecord CreateUserProtocol(IEnumerable<DP900VialRecord> vialRecords, string fileType)
		{
			var protocolRecord = new DP900ProtocolRecord();
			var groups = vialRecords.GroupBy(p => p.VialNum).OrderBy(p => p.Key);
			// Only the first vial of each group is checked. The name suffix comes from the
			// lowest-numbered such group with a timestamp, formatted as underscore, date digits,
			// underscore, time digits; if no such vial exists, the suffix is empty.
			var firstTimestamp = groups.FirstOrDefault(p => p.First().TimeStamp.HasValue)?.First().TimeStamp.Value.ToString("_yyyyMMdd_HHmmss") ?? string.Empty;

			protocolRecord.ProtocolTypeId = ProtocolType.User;
			protocolRecord.Name = fileType + " Grab" + firstTimestamp;

			PopulateTimestampsFromVials(protocolRecord, vialRecords); // for user protocol default to timestamps from file

			foreach (var group in groups)
			{
				var typeDescription = group.First().GroupType;
				SampleType sampleType;
				// "Rs" and "Rss" map to Accuracy and Robustness, both spellings of the flush type
				// are accepted, and any unlisted group type falls back to Cleanup.
				switch (typeDescription)
				{
					case "Sample":
					    sampleType = SampleType.Sample;
						break;
					case "W. Flush":
					case "W.Flush":
						sampleType = SampleType.WFlush;
						break;
					case "Blank":
						sampleType = SampleType.Blank;
						break;
					case "Standard":
						sampleType = SampleType.Standard;
						break;
					case "Cleanup":
						sampleType = SampleType.Cleanup;
						break;
					case "Linearity":
						sampleType = SampleType.Linearity;
						break;
					case "Rs":
						sampleType = SampleType.Accuracy;
						break;
					case "Rss":
						sampleType = SampleType.Robustness;
						break;
					case "Accuracy":
						sampleType = SampleType.Accuracy;
						break;
					case "Specificity":
						sampleType = SampleType.Specificity;
						break;
					case "Robustness":
						sampleType = SampleType.Robustness;
						break;
                    case "JP":
                    case "JP Protocol":
                        sampleType = SampleType.Sample_Criteria;
                        break;
                    default:
						sampleType = SampleType.Cleanup;
						break;
				}
				foreach (var vial in group)
				{
					vial.SampleTypeId = sampleType;
				}
			}

			protocolRecord.VialGroups.AddRange(groups);
			
			return protocolRecord;
		}

		/// <summary>
		/// Min and Max over nullable timestamps skip null values and give null when every vial
		/// lacks a timestamp; with no vials at all, both dates are set to null.
		/// </summary>
		private static void PopulateTimestampsFromVials(DP900ProtocolRecord protocolRecord, IEnumerable<DP900VialRecord> vialRecords)
		{
			protocolRecord.StartedDate = vialRecords.Any() ? vialRecords.Min(x => x.TimeStamp) : null;
			protocolRecord.CompletedDate = vialRecords.Any() ? vialRecords.Max(x => x.TimeStamp) : null;
		}

		private static void PopulateCalibrationTimestamps(List<string> rows, DP900ProtocolRecord protocolRecord, TimeZoneInfo timeZone)
		{
			// parse out start/end times for multi-cal protocols (override timestamps from file)
			DateTimeOffset? FindTimestamp(string keyName)
			{
				// The first row starting with the key is used, and its value is taken only when
				// the row has exactly two comma fields, e.g. "Calibration Started,<time>". Any
				// other shape leaves the vial-derived date in place.
				var timestampRow = rows.FirstOrDefault(row => row.StartsWith(keyName)); // file is local time (user input)
				var timestampValues = timestampRow?.Split(',');
				if (timestampValues != null && timestampValues.Length == 2)
					return timestampValues[1].ToNullableUtcDateOffset(null);
				return null;
			}
			
			var timestamp = FindTimestamp("Calibration Started");
			if (timestamp.HasValue)
				protocolRecord.StartedDate = UtcParser.RebuildTimestampWithOffset(timestamp, timeZone);

			timestamp = FindTimestamp("Calibration Ended");
			if (timestamp.HasValue)
				protocolRecord.CompletedDate = UtcParser.RebuildTimestampWithOffset(timestamp, timeZone);
		}

		/// <summary>
		/// Returns null for validation and user protocols. Otherwise it takes the last
		/// "Calibration," or "Verification," row and reads its trimmed ending:
		/// "Verification,,Passed  " gives true, one ending "Failed" gives false, and anything else
		/// gives null.
		/// </summary>
		private static bool? IsSystemProtocolPassed(DP900FileInfo fi, List<string> rows)
		{
			string summaryRow = null;
			if (fi != null && fi.ProtocolType == ProtocolType.Calibration)
				summaryRow = rows.LastOrDefault(p => p.StartsWith("Calibration,"));
			else if (fi != null && fi.ProtocolType == ProtocolType.Verification)
				summaryRow = rows.LastOrDefault(p => p.StartsWith("Verification,"));

			bool? passed = null;
			if (summaryRow != null)
			{
				summaryRow = summaryRow.Trim();
				if (summaryRow.EndsWith("Passed"))
					passed = true;
				else if (summaryRow.EndsWith("Failed"))
					passed = false;
			}

			return passed;
		}

		/// <summary>
		/// Signature, Reason and Comment rows are collected in file order and read as consecutive
		/// triplets. The count is truncated, so 7 matching rows yield 2 records and the last row is
		/// ignored. A triplet out of order mixes fields across records.
		/// </summary>
		private static List<DP900SignatureRecord> ParseSignatureRecords(List<string> rows, TimeZoneInfo timeZone)
		{
			List<string> expList = new List<string>() { SignatureKey, @"^\s*Reason:.*", @"^\s*Comment:.*" };
			List<string> tmpRecords = rows.Where(x => expList.Any(y => Regex.IsMatch(x, y))).ToList();
			int count = tmpRecords.Count / 3;
			List<DP900SignatureRecord> recordList = new List<DP900SignatureRecord>();

			for (int i = 0; i < count; i++)
			{
				int offset = (i * 3);
				var record = new DP900SignatureRecord();
				var parts = tmpRecords[offset].Split(',');

				// Fields 1 and 3 hold the name and id; a row with fewer than four comma fields
				// throws IndexOutOfRangeException.
				record.Signature = parts[1].Trim();
				record.Id = parts[3].Trim();

				parts = tmpRecords[offset + 1].Split(',');
				record.Reason = parts[1].Trim();
				// file is local time (user input)
				record.TimeStamp = UtcParser.RebuildTimestampWithOffset(ParseDate(parts[3]), timeZone);

				parts = tmpRecords[offset + 2].Split(',');
				record.Comment = parts[1].Trim();

				if (record.IsValid)
					recordList.Add(record);
			}

			return recordList;
		}

		/// <summary>
		/// Summary parsing starts at the first summary header and runs to the end of the file; when
		/// no header exists, the result is an empty list.
		/// </summary>
		private static List<DP900Summary> CreateSummaryData(List<string> rows, IEnumerable<string> vialNames)
		{
			var summaryIndex = FindFirstSummaryIndex(rows);
			var summaryRows = summaryIndex != -1 ? rows.Skip(summaryIndex).ToList() : new List<string>();
			return ParseSummaryData(summaryRows, vialNames);
		}

		private static List<DP900Summary> ParseSummaryData(List<string> summaryRows, IEnumerable<string> vialNames)
		{
			// These labels are skipped as summary items because the calibration start/end rows and
			// the pass/fail rows are read separately by PopulateCalibrationTimestamps and
			// IsSystemProtocolPassed.
			List<string> ErroneousKeys = new List<string>()
			{
				"Calibration Started",
				"Calibration Ended",
				"Calibration",
				"Verification"
			};

			var summaryList = new List<DP900Summary>();
			DP900Summary currentSummaryValue = null;

			foreach (var row in summaryRows)
			{
				// The whole matching row, not just the key, becomes the summary's name, so "TOC
				// Verification: 500 ppb" is kept in full.
				var summaryKey = SummaryKeys.Any(key => Regex.Match(row, string.Format(SummaryKeyFormat, key)).Success)
					? row
					: null;

				if (summaryKey != null) // e.g. TOC Verification
				{
					currentSummaryValue = new DP900Summary(summaryKey);

					summaryList.Add(currentSummaryValue);
				}
				else if (currentSummaryValue == null) // or some unknown line summary e.g. Initial Preacid
				{
					Log.Debug(null, "Unexpected line in DP900 summary data. Expected summary header" + row);
				}
				else
				{
					// Empty fields are discarded before counting: "Sample Standard ID,,Combo1"
					// counts as two parts and becomes an item, while "Label," counts as one and is
					// only logged.
					var parts = row.Split(',')
						.Where(p => !string.IsNullOrWhiteSpace(p))
						.ToArray();
					if (parts.Length == 2) // e.g. Sample Standard ID,Combo1
					{
						if (!ErroneousKeys.Contains(parts[0]))
						{
							// It was determined that the description in the DP900 is incorrectly based on TOC. So we use the sample name instead
							var description = CoerceDescription(parts[0], vialNames);
							var value = parts[1];
							currentSummaryValue.Items.Add(new DP900SummaryItem(description, value));
						}
					}
					else if (parts.Length > 2) // e.g. Initial pH 0, 2.6, 5.1, 4.6, -0.1, OK
					{
						// current row is another column of the TableData (contained by currentSummaryValue)
						if (currentSummaryValue.TableData == null)
							currentSummaryValue.TableData = new DP900SummaryTable(row);
						else
							currentSummaryValue.TableData.Rows.Add(row);
					}
					else
						Log.Debug(null, "Unexpected line in DP900 summary data. Expected at least 2 parts. " + row);
				}
			}

			return summaryList;
		}

		/// <summary>
		/// Rewrites only when some vial name contains "SDBS", using the first such name. With a
		/// vial named "500 ppbC SDBS", "Adjusted SDBS Value" becomes "Blank Corrected 500 ppbC SDBS
		/// Value"; any other label passes through unchanged.
		/// </summary>
		private static string CoerceDescription(string description, IEnumerable<string> vialNames)
		{
			var sdbsVial = vialNames.FirstOrDefault(p => p.Contains("SDBS"));
			if (sdbsVial != null)
			{
				if (description == "TOC RW")
					description = "Reagent Water Blank";
				else if (description == "TOC SDBS")
					description = sdbsVial;
				else if (description == "Adjusted SDBS Value")
					description = "Blank Corrected " + sdbsVial + " Value";
				else if (description == "Adjusted SDBS Recovery")
					description = "BlankCorr " + sdbsVial + " Pass/Fail";
			}

			return description;
		}

		/// <summary>
		/// Splits a combined validation file by position, matching the 13-group layout in
		/// DetectFileInfo: groups 0-2 are robustness, 3-4 accuracy, 5-8 specificity and 9-12
		/// linearity. Each output list starts with lines[5] and then holds vial rows, a blank,
		/// every signature row, a blank and its summary sections. Blank lines are not removed here,
		/// so lines[5] is the sixth raw line.
		/// </summary>
		public static List<List<string>> ParseValidationProtocols(List<string> lines)
		{
			var protocols = new List<List<string>>();

			string sampleType = lines[5];
			// Because blanks remain, the vial region ends at the first blank line rather than at a
			// signature or summary header.
			var vialGroups = ParseVialGroups(lines
				.SkipWhile(x => !Regex.IsMatch(x, @"^\s*Group\s*Name,Group\s*Type,Lot\s*Number,Vials,Reps,Rej.*"))
				.Skip(1) // the header
				.TakeWhile(x => !string.IsNullOrWhiteSpace(x)));

			// Signature region
			List<string> expList = new List<string>() { SignatureKey, @"^\s*Reason:.*", @"^\s*Comment:.*" };
			List<string> signatures = lines.Where(x => expList.Any(y => Regex.IsMatch(x, y))).ToList();
			
			// There is always one group per SummaryKeys entry, possibly empty, so indices 0 to 5
			// below exist even when a header is missing; with fewer vial groups, Skip and Take
			// just return fewer rows.
			var summaryGroups = ParseSummaryGroups(lines);

			var robustnessProtocol = new List<string>();
			robustnessProtocol.Add(sampleType);
			robustnessProtocol.AddRange(vialGroups.Take(3).SelectMany(x => x)); // robustness

			robustnessProtocol.Add(string.Empty);
			robustnessProtocol.AddRange(signatures);

			robustnessProtocol.Add(string.Empty);
			robustnessProtocol.AddRange(summaryGroups[0]); // robustness
			
			protocols.Add(robustnessProtocol);
			
			var accuracyProtocol = new List<string>();
			accuracyProtocol.Add(sampleType);
			accuracyProtocol.AddRange(vialGroups.Skip(3).Take(2).SelectMany(x => x));
			
			accuracyProtocol.Add(string.Empty);
			accuracyProtocol.AddRange(signatures);
			
			accuracyProtocol.Add(string.Empty);
			accuracyProtocol.AddRange(summaryGroups[1]); // accuracy
			
			accuracyProtocol.Add(string.Empty);
			accuracyProtocol.AddRange(summaryGroups[2]); // precision

			protocols.Add(accuracyProtocol);

			// Specificity
			var specificityProtocol = new List<string>();
			specificityProtocol.Add(sampleType);
			specificityProtocol.AddRange(vialGroups.Skip(5).Take(4).SelectMany(x => x));
			
			specificityProtocol.Add(string.Empty);
			specificityProtocol.AddRange(signatures);

			specificityProtocol.Add(string.Empty);
			specificityProtocol.AddRange(summaryGroups[3]);
			
			protocols.Add(specificityProtocol);
			
			var linearityProtocol = new List<string>();
			linearityProtocol.Add(sampleType);
			linearityProtocol.AddRange(vialGroups.Skip(9).Take(4).SelectMany(x => x)); // ln1, ln2, ln3, ln4

			linearityProtocol.Add(string.Empty);
			linearityProtocol.AddRange(signatures);

			linearityProtocol.Add(string.Empty);
			linearityProtocol.AddRange(summaryGroups[4]); // linearity

			linearityProtocol.Add(string.Empty);
			linearityProtocol.AddRange(summaryGroups[5]); // lod/loq

			protocols.Add(linearityProtocol);

			return protocols;
		}

		/// <summary>
		/// For each key in order, a group runs from the first matching header through the row
		/// before the next blank line, header included. For example, "Accuracy:" followed by two
		/// data rows and a blank gives three rows, and a key with no match gives an empty group.
		/// </summary>
		private static List<List<string>> ParseSummaryGroups(List<string> lines)
		{
			var groups = new List<List<string>>();
			foreach(var key in SummaryKeys)
			{
				var group = lines
					.SkipWhile(x => !Regex.IsMatch(x, string.Format(SummaryKeyFormat, key)))
					.TakeWhile(x => !string.IsNullOrWhiteSpace(x))
					.ToList();
				groups.Add(group);
			}
			
			return groups;
		}

		/// <summary>
		/// Consecutive lines with the same first comma field form one group, so first fields A, A,
		/// B, A produce [[A, A], [B], [A]]; a value that recurs later in the file starts a new
		/// group.
		/// </summary>
		private static List<List<string>> ParseVialGroups(IEnumerable<string> dataList)
		{
			var vialData = "";
			var groupList = new List<string>();
			var vialGroups = new List<List<string>>();

			foreach (var line in dataList)
			{
				var vialNum = line.Split(',')[0];
				if (vialNum != vialData)
				{
					vialData = vialNum;
					if (groupList.Count > 0)
						vialGroups.Add(groupList);

					groupList = new List<string> { line };
				}
				else
					groupList.Add(line);
			}

			if (groupList.Count > 0)
			{
				// final vialGroup
				vialGroups.Add(groupList);
			}

			return vialGroups;
		}
		
		/// <summary>
		/// Branches on group count and tests each group's first name, by position, against fixed
		/// patterns; the first matching pattern wins, and an unmatched layout returns null. Zero
		/// groups are treated as a multi-point calibration with no sample types.
		/// </summary>
		public static DP900FileInfo DetectFileInfo(List<IGrouping<int, DP900VialRecord>> groups)
		{
			Match groupName = null;
			var groupNameList = groups.Select(p => p.First().GroupName).ToList();

			switch (groups.Count)
			{
				case 0:
					return new DP900FileInfo(ProtocolType.Calibration, "Multi-Point Calibration", new List<SampleType>());
				case 2:
					if (Regex.IsMatch(groupNameList[0], @"^\s*Reagent\s+Water\s+Blank.*")
						&& Regex.IsMatch(groupNameList[1], @"^\s*\d+\s+(?:ppb|ppm)\s+Sucrose\s+Standard.*"))
						return new DP900FileInfo(ProtocolType.Verification, "Accuracy/Precision", new List<SampleType> { SampleType.Blank, SampleType.Accuracy });
					else if (Regex.IsMatch(groupNameList[0], @"^\s*Reagent\s+Water\s+Blank.*")
						&& Regex.IsMatch(groupNameList[1], @"^\s*\d+\s*(?:ppb|ppm)C\s+SDBS.*"))
						return new DP900FileInfo(ProtocolType.Validation, "SDBS Suitability", new List<SampleType> { SampleType.Blank, SampleType.Rss });
					break;
				case 3:
					// Any vial whose group type contains "Robustness" turns the
					// blank/sucrose/benzoquinone layout below into a Validation named "Robustness"
					// instead of a Verification.
					bool hasRobustness = groups.Any(x => x.Any(y => y.GroupType.Contains("Robustness")));

					// The captured text becomes the protocol name, so "100 ppb TOC Calibration Std
					// A" is named "100 ppb TOC Calibration".
					groupName = Regex.Match(groupNameList[1], @"^\s*(\d+\s+(?:ppb|ppm)\s+TOC\s+Calibration)\s+Std.*");
					if (Regex.IsMatch(groupNameList[0], @"^\s*Calibration\s+Blank.*")
						&& groupName.Success
						&& Regex.IsMatch(groupNameList[2], @"^\s*\d+\s+(?:ppb|ppm)\s+IC\s+Calibration.*"))
						return new DP900FileInfo(ProtocolType.Calibration, groupName.Groups[1].Value, new List<SampleType> { SampleType.Blank, SampleType.TOC_Calibration, SampleType.IC_Calibration });
					else if (Regex.IsMatch(groupNameList[0], @"^\s*Reagent\s+Water\s+Blank.*")
						&& Regex.IsMatch(groupNameList[1], @"^\s*\d+\s+(?:ppb|ppm)\s+Sucrose\s+Standard.*")
						&& Regex.IsMatch(groupNameList[2], @"^\s*\d+\s+(?:ppb|ppm)\s+Benzoquinone\s+Standard.*"))
					{
						var protocolType = hasRobustness
							? ProtocolType.Validation
							: ProtocolType.Verification;
						var name = hasRobustness
							? "Robustness"
							: "System Suitability";
						return new DP900FileInfo(protocolType, name, new List<SampleType> { SampleType.Blank, SampleType.Accuracy, SampleType.Robustness });
					}

					// Tested only after the calibration and suitability layouts fail; here the
					// captured "… TOC Verification" text becomes the name.
					groupName = Regex.Match(groupNameList[1], @"^\s*(\d+\s+(?:ppb|ppm)\s+TOC\s+Verification).*");
					if (Regex.IsMatch(groupNameList[0], @"^\s*Verification\s+Blank.*")
						&& groupName.Success
						&& Regex.IsMatch(groupNameList[2], @"^\s*\d+\s+(?:ppb|ppm)\s+IC\s+Verification.*"))
						return new DP900FileInfo(ProtocolType.Verification, groupName.Groups[1].Value, new List<SampleType> { SampleType.Blank, SampleType.TOC_Verification, SampleType.IC_Verification });
					break;
				case 4:
					if (Regex.IsMatch(groupNameList[0], @"^\s*Linearity\s+Blank.*") &&
						Regex.IsMatch(groupNameList[1], @"^\s*Low\s+Level\s+Linearity\s+Standard.*") &&
						Regex.IsMatch(groupNameList[2], @"^\s*Mid\s+Level\s+Linearity\s+Standard.*") &&
						Regex.IsMatch(groupNameList[3], @"^\s*High\s+Level\s+Linearity\s+Standard.*"))
						return new DP900FileInfo(ProtocolType.Validation, "Linearity", new List<SampleType> { SampleType.Blank, SampleType.Linearity, SampleType.Linearity, SampleType.Linearity });
					else if (Regex.IsMatch(groupNameList[0], @"^\s*Reagent\s+Water.*")
						&& Regex.IsMatch(groupNameList[1], @"^\s*\d+\s+(?:ppb|ppm)\s+TOC\s+Autoreagent\s+Ver\s+Std.*")
						&& Regex.IsMatch(groupNameList[2], @"^\s*\d+\s+(?:ppb|ppm)\s+TOC\s+Autoreagent\s+Ver\s+Std.*")
						&& Regex.IsMatch(groupNameList[3], @"^\s*\d+\s+(?:ppb|ppm)\s+IC\s+Autoreagent\s+Ver\s+Std.*"))
						return new DP900FileInfo(ProtocolType.Verification, "Autoreagent Verification", new List<SampleType> { SampleType.Blank, SampleType.TOC_Verification, SampleType.TOC_Verification, SampleType.IC_Verification });
					else if (Regex.IsMatch(groupNameList[0], @"^\s*Reagent\s+Water\s+Blank.*")
						&& Regex.IsMatch(groupNameList[1], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*Methanol\s+Standard.*")
						&& Regex.IsMatch(groupNameList[2], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*Nicotinamide\s+Standard.*")
						&& Regex.IsMatch(groupNameList[3], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*KHP\s+Standard.*"))
						return new DP900FileInfo(ProtocolType.Validation, "Specificity", new List<SampleType> { SampleType.Blank, SampleType.Specificity, SampleType.Specificity, SampleType.Specificity });
					else if (Regex.IsMatch(groupNameList[0], @"^\s*Reagent\s+Water.*")
						&& groupNameList.Skip(1).All(vialGroupName => Regex.IsMatch(vialGroupName, @"^\s*\d+\s+(?:ppb|ppm)\s+(?:TOC|IC)\s+Autoreagent\s+Cal\s+Std.*")))
						return new DP900FileInfo(ProtocolType.Calibration, "Autoreagent Calibration", new List<SampleType> { SampleType.Blank, SampleType.Sample, SampleType.Sample, SampleType.Sample });
					break;
				case 11:
					// V2 24-point
					if (Regex.IsMatch(groupNameList[0], "Calibration Blank")
						&& Regex.IsMatch(groupNameList[1], "TOC Calibration Std")
						&& Regex.IsMatch(groupNameList[2], "TOC Calibration Std")
						&& Regex.IsMatch(groupNameList[3], "TOC Calibration Std")
						&& Regex.IsMatch(groupNameList[4], "TOC Calibration Std")
						&& Regex.IsMatch(groupNameList[5], "TOC Calibration Std")
						&& Regex.IsMatch(groupNameList[6], "IC Calibration Std")
						&& Regex.IsMatch(groupNameList[7], "IC Calibration Std")
						&& Regex.IsMatch(groupNameList[8], "IC Calibration Std")
						&& Regex.IsMatch(groupNameList[9], "IC Calibration Std")
						&& Regex.IsMatch(groupNameList[10], "IC Calibration Std"))
						return new DP900FileInfo(ProtocolType.Calibration, "Multi-Point Calibration", new List<SampleType> { SampleType.Blank, SampleType.TOC_Calibration, SampleType.TOC_Calibration, SampleType.TOC_Calibration, SampleType.TOC_Calibration, SampleType.TOC_Calibration, SampleType.IC_Calibration, SampleType.IC_Calibration, SampleType.IC_Calibration, SampleType.IC_Calibration, SampleType.IC_Calibration });
					break;
				case 13:
					if (Regex.IsMatch(groupNameList[0], @"^\s*Reagent\s+Water\s+Blank.*") &&
						Regex.IsMatch(groupNameList[1], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*Sucrose\s+Standard.*") &&
						Regex.IsMatch(groupNameList[2], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*Benzoquinone\s+Standard.*") &&
						Regex.IsMatch(groupNameList[3], @"^\s*Reagent\s+Water\s+Blank.*") &&
						Regex.IsMatch(groupNameList[4], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*Sucrose\s+Standard.*") &&
						Regex.IsMatch(groupNameList[5], @"^\s*Reagent\s+Water\s+Blank.*") &&
						Regex.IsMatch(groupNameList[6], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*Methanol\s+Standard.*") &&
						Regex.IsMatch(groupNameList[7], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*Nicotinamide\s+Standard.*") &&
						Regex.IsMatch(groupNameList[8], @"^\s*\d*\s*\b(?:ppb|ppm)?\b\s*KHP\s+Standard.*") &&
						Regex.IsMatch(groupNameList[9], @"^\s*Linearity\s+Blank.*") &&
						Regex.IsMatch(groupNameList[10], @"^\s*Low\s+Level\s+Linearity\s+Standard.*") &&
						Regex.IsMatch(groupNameList[11], @"^\s*Mid\s+Level\s+Linearity\s+Standard.*") &&
						Regex.IsMatch(groupNameList[12], @"^\s*High\s+Level\s+Linearity\s+Standard.*"))
						return new DP900FileInfo(ProtocolType.Validation, "Validation", new List<SampleType> {
							SampleType.Blank,
							SampleType.Robustness,
							SampleType.Robustness,
							SampleType.Blank,
							SampleType.Accuracy,
							SampleType.Blank,
							SampleType.Specificity,
							SampleType.Specificity,
							SampleType.Specificity,
							SampleType.Blank,
							SampleType.Linearity,
							SampleType.Linearity,
							SampleType.Linearity });
					break;
			}

			return null;
		}

		/// <summary>
		/// Counts matching rows, not distinct keys, so the result is true only when exactly six
		/// rows match one of the six validation headers.
		/// </summary>
		public static bool IsValidation(List<string> rows)
		{
			var validationKeys = new List<string>
			{
				"Robustness",
				"Accuracy",
				"Precision",
				"Specificity",
				"Linearity",
				"LOD/LOQ"
			};
			
			var keyCount = 0;
			foreach (var row in rows)
			{
				if (IsSummaryKey(row, validationKeys))
				{
					keyCount++;
				}
			}

			return keyCount == validationKeys.Count;
		}

		/// <summary>
		/// Returns the index of the first row matching any summary key, or -1 when none does.
		/// </summary>
		private static int FindFirstSummaryIndex(List<string> rows)
		{
			for (var i = 0; i < rows.Count; i++)
			{
				var summaryKey = IsSummaryKey(rows[i])
					? rows[i]
					: null;

				if (summaryKey != null)
					return i;
			}

			return -1;
		}

		/// <summary>
		/// With no list given, the full SummaryKeys set is used, including the concentration IC
		/// pattern.
		/// </summary>
		private static bool IsSummaryKey(string value, List<string> keys = null)
		{
			var list = keys ?? SummaryKeys;
			return list.Any(p => Regex.IsMatch(value, String.Format(SummaryKeyFormat, p)));
		}

		/// <summary>
		/// The text must have exactly five space-separated tokens. Tokens 0, 1 and 3 are joined and
		/// must fit the format exactly, so a one-digit hour such as "9:15:30" fails the two-digit
		/// hh and yields null, as does any other token count.
		/// </summary>
		private static DateTime? ParseDate(string text)
		{
			// Split out the day of week, because DateTimeParse doesn't like it
			string[] parts = text.Split(' ');
			if (parts.Length == 5)
			{
				string adjusted = parts[0] + " " + parts[1] + " " + parts[3];
				string format = "hh:mm:ss tt dd-MMM-yyyy";
				DateTime? temp = DateTime.TryParseExact(adjusted, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime tempOut) ? tempOut : (DateTime?)null;

				if (!temp.HasValue)
					return null;

				// The kind is set to UTC without shifting the clock value.
				return DateTime.SpecifyKind(temp.Value, DateTimeKind.Utc);
			}
			return null;
		}
	}
}
