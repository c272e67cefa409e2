/*
 * Reads the tables of an SQLite database into lists of M9 import objects, with one public method
 * per table. Each method opens its own connection from the given connection string, selects every
 * column and maps each row by column name. The private helpers below deal with values whose
 * storage type, presence or null state varies. Timestamps are read as UTC and rebuilt with an
 * offset when the constructor was given a time zone, numeric columns become nullable decimals with
 * NaN dropped, and some columns are read as text whatever their affinity. That time zone is the
 * only state the methods share, and StripHeaderBytes separately copies a file minus its leading
 * bytes into the application temp directory.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Import.M9.DB;

namespace SelvaRa.Services.Sql
{
    public class SQLiteService
    {
        /// <summary>
        /// Time zone that ReadDateTime uses to turn the UTC values stored in the database into
        /// offset timestamps; when it is null, timestamps keep a zero offset.
        /// </summary>
        private TimeZoneInfo timeZone;

        public SQLiteService(TimeZoneInfo timeZone)
        {
            // Null is accepted here, since ReadDateTime tests the field on every call before using
            // it.
            this.timeZone = timeZone;
        }

        /// <summary>
        /// Loads every row of run_protocol. Integer columns are read with GetInt32 or GetInt16
        /// directly, so each of them has to hold a value in every row. The three timestamps, in
        /// contrast, may be NULL or blank and then map to null.
        /// </summary>
        public List<M9RunProtocol> FetchDBProtocolRecords(string connString)
        {
            List<M9RunProtocol> protocols = new List<M9RunProtocol>();

            // The connection, command and reader are each disposed by their using blocks, so
            // nothing stays open once the list is returned or a row fails to map.
            using (SQLiteConnection sqlConn = new SQLiteConnection(connString))
            {
                sqlConn.Open();
                string cmdString = "select * from run_protocol";

                using (SQLiteCommand cmd = new SQLiteCommand(cmdString, sqlConn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    // Read returns false after the last row, so an empty table yields an empty
                    // list rather than null.
                    while (reader.Read())
                    {
                        // Columns are found by name through GetOrdinal on each row, so their
                        // physical order in the table does not matter.
                        M9RunProtocol proto = new M9RunProtocol
                        {
                            ProtocolId = reader.GetInt32(reader.GetOrdinal("id")),
                            CreatedById = reader.GetInt32(reader.GetOrdinal("createdBy")),
                            StoppedById = reader.GetInt32(reader.GetOrdinal("stoppedBy")),
                            Name = reader.GetString(reader.GetOrdinal("name")),
                            OrigProtocolTypeId = reader.GetInt16(reader.GetOrdinal("type")),
                            VialSizeId = reader.GetInt16(reader.GetOrdinal("vialSize")),
                            MeasurementModeId = reader.GetInt16(reader.GetOrdinal("measurementMode")),
                            DateStarted = ReadDateTime(reader, "started"),
                            DateCompleted = ReadDateTime(reader, "completed"),
                            DateStopped = ReadDateTime(reader, "stopped"),
                            DataProProtocolId = reader.GetInt32(reader.GetOrdinal("dataProProtocolId")),
                            DataProUserId = reader.GetInt32(reader.GetOrdinal("dataProUserId")),
                            Crc16 = reader.GetInt32(reader.GetOrdinal("crc16"))
                        };

                        protocols.Add(proto);
                    }
                }
            }

            return protocols;
        }

        /// <summary>
        /// Loads every row of prot_result. The three value columns may be NULL and then become
        /// empty strings, so callers see "" rather than null for them; the entry date goes through
        /// the same timestamp handling as every other table.
        /// </summary>
        public List<M9ProtocolSummary> FetchDBProtocolSummaryRecords(string connString)
        {
            List<M9ProtocolSummary> protoSummaries = new List<M9ProtocolSummary>();

            using (SQLiteConnection sqlConn = new SQLiteConnection(connString))
            {
                sqlConn.Open();
                string cmdString = "select * from prot_result";

                using (SQLiteCommand cmd = new SQLiteCommand(cmdString, sqlConn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        M9ProtocolSummary protoSummary = new M9ProtocolSummary
                        {
                            ProtocolSummaryId = reader.GetInt32(reader.GetOrdinal("id")),
                            ProtocolId = reader.GetInt32(reader.GetOrdinal("protocolId")),
                            EntryDate = ReadDateTime(reader, "entrydate"),
                            TagId = reader.GetInt16(reader.GetOrdinal("tag")),
                            Value1 = reader.IsDBNull(reader.GetOrdinal("value1")) ? "" : reader.GetString(reader.GetOrdinal("value1")),
                            Value2 = reader.IsDBNull(reader.GetOrdinal("value2")) ? "" : reader.GetString(reader.GetOrdinal("value2")),
                            Value3 = reader.IsDBNull(reader.GetOrdinal("value3")) ? "" : reader.GetString(reader.GetOrdinal("value3")),
                            Crc16 = reader.GetInt32(reader.GetOrdinal("crc16"))
                        };

                        protoSummaries.Add(protoSummary);
                    }
                }
            }

            return protoSummaries;
        }

        /// <summary>
        /// Loads every row of run_vial. Most measurement columns go through GetNanCheckedDecimal,
        /// so a NaN or non-numeric stored value becomes null instead of failing. condType,
        /// tempCondCorrection, linearCoefficient, maxPercentDifference and
        /// LODbyRepetitiveMeasurements go through the IfExists helpers, which give null when
        /// GetOrdinal reports a negative ordinal for the column. A NULL lotNumber becomes "".
        /// </summary>
        public List<M9RunVial> FetchRunVialRecords(string connString)
        {
            List<M9RunVial> runVials = new List<M9RunVial>();

            using (SQLiteConnection sqlConn = new SQLiteConnection(connString))
            {
                sqlConn.Open();
                string cmdString = "select * from run_vial";

                using (SQLiteCommand cmd = new SQLiteCommand(cmdString, sqlConn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Flags such as turbo, icr and passed are read with GetBoolean, while
                        // flush times stay integers; only the decimal-valued columns are
                        // NaN-checked.
                        M9RunVial vial = new M9RunVial
                        {
                            VialId = reader.GetInt32(reader.GetOrdinal("id")),
                            ProtocolId = reader.GetInt32(reader.GetOrdinal("protocolId")),
                            DateStarted = ReadDateTime(reader, "started"),
                            DateCompleted = ReadDateTime(reader, "completed"),
                            SampleName = reader.GetString(reader.GetOrdinal("sampleName")),
                            SampleTypeId = reader.GetInt16(reader.GetOrdinal("sampleType")),
                            StepNumber = reader.GetInt16(reader.GetOrdinal("stepNumber")),
                            RackNumber = reader.GetInt16(reader.GetOrdinal("rackNumber")),
                            VialPosition = reader.GetInt16(reader.GetOrdinal("vialPosition")),
                            NumberOfReps = reader.GetInt16(reader.GetOrdinal("numberOfReps")),
                            NumberOfRejects = reader.GetInt16(reader.GetOrdinal("numberOfRejs")),
                            Turbo = reader.GetBoolean(reader.GetOrdinal("turbo")),
                            ICR = reader.GetBoolean(reader.GetOrdinal("icr")),
                            AutoReagent = reader.GetBoolean(reader.GetOrdinal("autoReagent")),
                            AcidFlowRate = GetNanCheckedDecimal(reader, "acidFlowRate"),
                            OxidFlowRate = GetNanCheckedDecimal(reader, "oxidFlowRate"),
                            ExpectedTOC = GetNanCheckedDecimal(reader, "expectedTOC"),
                            ExpectedTC = GetNanCheckedDecimal(reader, "expectedTC"),
                            ExpectedIC = GetNanCheckedDecimal(reader, "expectedIC"),
                            ExpectedSampleCond = GetNanCheckedDecimal(reader, "expectedSampleCond"),
                            ExpectedSampleTemp = GetNanCheckedDecimal(reader, "expectedSampleTemp"),
                            UVLamp = reader.GetBoolean(reader.GetOrdinal("uvlamp")),
                            FastFlushTime = reader.GetInt32(reader.GetOrdinal("fastFlushTime")),
                            SlowFlushTime = reader.GetInt32(reader.GetOrdinal("slowFlushTime")),
                            FlowMultiplier = GetNanCheckedDecimal(reader, "flowMultiplier"),
                            MeasureTOC = reader.GetBoolean(reader.GetOrdinal("measureToc")),
                            MeasureCond = reader.GetBoolean(reader.GetOrdinal("measureCond")),
                            TOCAvg = GetNanCheckedDecimal(reader, "tocAvg"),
                            TOCStd = GetNanCheckedDecimal(reader, "tocSd"),
                            TOCRsd = GetNanCheckedDecimal(reader, "tocRsd"),
                            TOCExp = GetNanCheckedDecimal(reader, "tocExpected"),
                            TOCDiff = GetNanCheckedDecimal(reader, "tocDiff"),
                            TOCAdj = GetNanCheckedDecimal(reader, "tocAdjusted"),
                            SyringeFlowMultiplier = GetNanCheckedDecimal(reader, "syringeFlowMultiplier"),
                            ExpectedSampleTempCond = GetNanCheckedDecimal(reader, "expectedSampleTempCond"),
                            TCAvg = GetNanCheckedDecimal(reader, "tcAvg"),
                            TCStd = GetNanCheckedDecimal(reader, "tcSd"),
                            TCRsd = GetNanCheckedDecimal(reader, "tcRsd"),
                            ICAvg = GetNanCheckedDecimal(reader, "icAvg"),
                            ICStd = GetNanCheckedDecimal(reader, "icSd"),
                            ICRsd = GetNanCheckedDecimal(reader, "icRsd"),
                            RCondAvg = GetNanCheckedDecimal(reader, "rawCondAvg"),
                            RCondStd = GetNanCheckedDecimal(reader, "rawCondSd"),
                            RCondRsd = GetNanCheckedDecimal(reader, "rawCondRsd"),
                            TempAvg = GetNanCheckedDecimal(reader, "tempAvg"),
                            TempStd = GetNanCheckedDecimal(reader, "tempSd"),
                            TempRsd = GetNanCheckedDecimal(reader, "tempRsd"),
                            TCondAvg = GetNanCheckedDecimal(reader, "tempCondAvg"),
                            TCondStd = GetNanCheckedDecimal(reader, "tempCondSd"),
                            TCondRsd = GetNanCheckedDecimal(reader, "tempCondRsd"),
                            CondAlgorithmId = ReadIntIfExists(reader, "condType"),
                            TempCondCorrection = ReadDecimalIfExists(reader, "tempCondCorrection"),
                            LinearCoefficient = ReadDecimalIfExists(reader, "linearCoefficient"),
                            MaxPercentDifference = ReadDecimalIfExists(reader, "maxPercentDifference"),
                            LodbyRepetitiveMeasurements = ReadBoolIfExists(reader, "LODbyRepetitiveMeasurements"),
                            LotNumber = reader.IsDBNull(reader.GetOrdinal("lotNumber")) ? "" : reader.GetString(reader.GetOrdinal("lotNumber")),
                            Passed = reader.GetBoolean(reader.GetOrdinal("passed")),
                            Crc16 = reader.GetInt32(reader.GetOrdinal("crc16"))
                        };

                        runVials.Add(vial);
                    }
                }
            }

            return runVials;
        }

        /// <summary>
        /// Loads every row of result. toc, sampleCond and correctedCond go through ReadAsString
        /// because their stored type can differ, e.g. a toc stored as the integer 5 becomes "5" and
        /// one stored as the real 5.25 becomes "5.25". tc, ic and sampleTemp become NaN-checked
        /// decimals, and the two flow rates are read only when the column is found.
        /// </summary>
        public List<M9SampleResult> FetchSampleRecords(string connString)
        {
            List<M9SampleResult> sampleResults = new List<M9SampleResult>();

            using (SQLiteConnection sqlConn = new SQLiteConnection(connString))
            {
                sqlConn.Open();
                string cmdString = "select * from result";

                using (SQLiteCommand cmd = new SQLiteCommand(cmdString, sqlConn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        M9SampleResult sampleResult = new M9SampleResult
                        {
                            SampleId = reader.GetInt32(reader.GetOrdinal("id")),
                            VialId = reader.GetInt32(reader.GetOrdinal("runVialId")),
                            RepeatNum = reader.GetInt32(reader.GetOrdinal("repeatNumber")),
                            DateStarted = ReadDateTime(reader, "started"),
                            DateCompleted = ReadDateTime(reader, "completed"),
                            TOC = ReadAsString(reader, "toc"),
                            TC = GetNanCheckedDecimal(reader, "tc"),
                            IC = GetNanCheckedDecimal(reader, "ic"),
                            RCond = ReadAsString(reader, "sampleCond"),
                            Temp = GetNanCheckedDecimal(reader, "sampleTemp"),
                            TCond = ReadAsString(reader, "correctedCond"),
                            AcidFlowRate = ReadDecimalIfExists(reader, "acidFlowRate"),
                            OxidFlowRate = ReadDecimalIfExists(reader, "oxidFlowRate"),
                            Crc16 = reader.GetInt32(reader.GetOrdinal("crc16"))
                        };

                        sampleResults.Add(sampleResult);
                    }
                }
            }

            return sampleResults;
        }

        /// <summary>
        /// Loads every row of user. The text columns, including middleInitial and password, are
        /// read with GetString directly, while the created, modified and passwdReset timestamps may
        /// be NULL or blank and then map to null.
        /// </summary>
        public List<M9User> FetchUserRecords(string connString)
        {
            List<M9User> users = new List<M9User>();

            using (SQLiteConnection sqlConn = new SQLiteConnection(connString))
            {
                sqlConn.Open();
                string cmdString = "select * from user";

                using (SQLiteCommand cmd = new SQLiteCommand(cmdString, sqlConn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        M9User user = new M9User
                        {
                            UserId = reader.GetInt32(reader.GetOrdinal("id")),
                            FirstName = reader.GetString(reader.GetOrdinal("firstname")),
                            LastName = reader.GetString(reader.GetOrdinal("lastname")),
                            Password = reader.GetString(reader.GetOrdinal("password")),
                            ImportUserId = reader.GetString(reader.GetOrdinal("userid")),
                            RoleId = reader.GetInt32(reader.GetOrdinal("role")),
                            MiddleInitial = reader.GetString(reader.GetOrdinal("middleInitial")),
                            DateCreated = ReadDateTime(reader, "created"),
                            StatusId = reader.GetInt32(reader.GetOrdinal("status")),
                            ModifiedDate = ReadDateTime(reader, "modified"),
                            PasswordResetDate = ReadDateTime(reader, "passwdReset"),
                            Crc16 = reader.GetInt32(reader.GetOrdinal("crc16"))
                        };

                        users.Add(user);
                    }
                }
            }

            return users;
        }

        /// <summary>
        /// Loads every row of audit. entrydate becomes TimeStamp through ReadDateTime, and the old
        /// value, new value and comment become "" when NULL.
        /// </summary>
        public List<M9DeviceAudit> FetchDeviceAudits(string connString)
        {
            List<M9DeviceAudit> auditEntries = new List<M9DeviceAudit>();

            using (SQLiteConnection sqlConn = new SQLiteConnection(connString))
            {
                sqlConn.Open();
                string cmdString = "select * from audit";

                using (SQLiteCommand cmd = new SQLiteCommand(cmdString, sqlConn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        M9DeviceAudit auditEntry = new M9DeviceAudit
                        {
                            DeviceAuditId = reader.GetInt32(reader.GetOrdinal("id")),
                            TimeStamp = ReadDateTime(reader, "entrydate"),
                            UserKeyId = reader.GetInt32(reader.GetOrdinal("userkey")),
                            ActionId = reader.GetInt32(reader.GetOrdinal("action")),
                            OldValue = reader.IsDBNull(reader.GetOrdinal("oldvalue")) ? "" : reader.GetString(reader.GetOrdinal("oldvalue")),
                            NewValue = reader.IsDBNull(reader.GetOrdinal("newvalue")) ? "" : reader.GetString(reader.GetOrdinal("newvalue")),
                            Comment = reader.IsDBNull(reader.GetOrdinal("comment")) ? "" : reader.GetString(reader.GetOrdinal("comment")),
                            Crc16 = reader.GetInt32(reader.GetOrdinal("crc16"))
                        };

                        auditEntries.Add(auditEntry);
                    }
                }
            }

            return auditEntries;
        }

        public List<M9DeviceError> FetchDeviceErrors(string connString)
        {
            List<M9DeviceError> deviceErrors = new List<M9DeviceError>();

            using (SQLiteConnection sqlConn = new SQLiteConnection(connString))
            {
                sqlConn.Open();
                string cmdString = "select * from error";

                using (SQLiteCommand cmd = new SQLiteCommand(cmdString, sqlConn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // acknowledged is read through GetValue and Convert.ToInt16 rather than
                        // GetBoolean, so any stored number above zero, e.g. 1 or 2, gives true and
                        // 0 gives false. linenumber and moduleId are read as numbers and kept as
                        // their decimal strings, e.g. 42 becomes "42". taskName and filename
                        // become "" when NULL.
                        M9DeviceError deviceError = new M9DeviceError
                        {
                            ErrorHistoryId = reader.GetInt32(reader.GetOrdinal("id")),
                            TimeStamp = ReadDateTime(reader, "entrydate"),
                            Level = reader.GetInt32(reader.GetOrdinal("level")),
                            Number = reader.GetInt32(reader.GetOrdinal("number")),
                            AcknowledgedById = reader.GetInt32(reader.GetOrdinal("acknowledgedBy")),
                            DateAcknowledged = ReadDateTime(reader, "dateAcknowledged"),
                            Acknowledged = Convert.ToInt16(reader.GetValue(reader.GetOrdinal("acknowledged"))) > 0 ? true : false,
                            TaskName = reader.IsDBNull(reader.GetOrdinal("taskName")) ? "" : reader.GetString(reader.GetOrdinal("taskName")),
                            FileName = reader.IsDBNull(reader.GetOrdinal("filename")) ? "" : reader.GetString(reader.GetOrdinal("filename")),
                            LineNumber = Convert.ToString(reader.GetInt32(reader.GetOrdinal("linenumber"))),
                            ModuleId = Convert.ToString(reader.GetInt16(reader.GetOrdinal("moduleId"))),
                            Crc16 = reader.GetInt32(reader.GetOrdinal("crc16"))
                        };

                        deviceErrors.Add(deviceError);
                    }
                }
            }

            return deviceErrors;
        }

        /// <summary>
        /// Builds a map from each metadata tag to the Version parsed from its data text.
        /// Dictionary.Add throws ArgumentException when a tag appears twice. The Version
        /// constructor throws when the text is not two to four dot-separated numbers, e.g. "3.1"
        /// gives major 3 and minor 1 while "3" alone is rejected. Either exception ends the read
        /// after the using blocks dispose the connection.
        /// </summary>
        public Dictionary<string, Version> FetchTableVersions(string connString)
        {
            Dictionary<string, Version> metaDataDictionary = new Dictionary<string, Version>();
            string cmdString = "select * from metadata";
            using (SQLiteConnection sqlConn = new SQLiteConnection(connString))
            {
                sqlConn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(cmdString, sqlConn))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Ordinals depend only on the result's columns, not on the row, so they
                        // are looked up once before the first Read and reused for every row.
                        int tagColumnOrd = reader.GetOrdinal("tag");
                        int dataColumnOrd = reader.GetOrdinal("data");

                        while (reader.Read())
                        {
                            var tagId = reader.GetString(tagColumnOrd);
                            var tagVersion = reader.GetString(dataColumnOrd);
                            metaDataDictionary.Add(tagId, new Version(tagVersion));
                        }
                    }
                }
            }

            return metaDataDictionary;
        }

        /// <summary>
        /// Copies filePath into AppConstants.ApplicationTempDir under the same file name, leaving
        /// out the first numBytes bytes, and returns the copy's path; the source file is left as it
        /// is. The whole file is held in memory and a file of that name already in the temp
        /// directory is overwritten.
        /// </summary>
        public string StripHeaderBytes(string filePath, int numBytes)
        {
            // Only the file name part of filePath is kept, so two sources with the same name in
            // different folders map to the same temp path.
            string tempPath = Path.Combine(AppConstants.ApplicationTempDir, Path.GetFileName(filePath));
            // read bytes from file, specify which element index to start from
            byte[] results = File.ReadAllBytes(filePath).Skip(numBytes).ToArray();
            // write bytes to new file
            File.WriteAllBytes(tempPath, results);

            return tempPath;
        }

        #region Utility Methods

        /// <summary>
        /// Utility method to parse DateTime fields from SQLite reader and rebuild correct DateTimeOffset object
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private DateTimeOffset? ReadDateTime(SQLiteDataReader reader, string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);
            // A value counts as missing when it is NULL or its text is empty or whitespace;
            // GetString checks this before GetDateTime parses it. A present value is only tagged
            // as UTC with SpecifyKind, so its clock time is not shifted, e.g. a stored 14:30 stays
            // 14:30.
            DateTime? dt = (!reader.IsDBNull(ordinal) && !string.IsNullOrWhiteSpace(reader.GetString(ordinal))) ? (DateTime?)DateTime.SpecifyKind(reader.GetDateTime(ordinal), DateTimeKind.Utc) : null;
            if (timeZone != null && dt.HasValue)
            {
                // With a time zone set, the UTC value is handed to
                // UtcParser.RebuildTimestampWithOffset together with that zone, and its result is
                // returned as is.
                return UtcParser.RebuildTimestampWithOffset(dt, timeZone);
            }
            // Without a time zone, the implicit DateTime to DateTimeOffset conversion gives a UTC
            // value a zero offset, and a missing value stays null.
            return dt;
        }

        /// <summary>
        /// Utility method to get value of record as string. The return type of some columns are ambiguous due to SQLite's underlying Type Affinity
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private string ReadAsString(SQLiteDataReader reader, string columnName)
        {
            string strValue = null;

            int ordinal = reader.GetOrdinal(columnName);
            // A negative ordinal is taken as an absent column and leaves the result null.
            if (ordinal >= 0)
            {
                // The affinity reported for this field picks which typed getter is called, so each
                // stored form is read with the getter that matches it.
                TypeAffinity typeAffinity = reader.GetFieldAffinity(ordinal);

                switch (typeAffinity)
                {
                    case TypeAffinity.Int64: // Underlying data stored with type affinity as Int64
                        strValue = reader.GetInt64(ordinal).ToString();
                        break;
                    case TypeAffinity.Double: // Underlying data stored with type affinity as Double
                        // Doubles are formatted with the current culture, so the decimal separator
                        // in the returned text follows the machine's settings.
                        strValue = reader.GetDouble(ordinal).ToString();
                        break;
                    case TypeAffinity.Text: // Underlying data stored with type affinity as Text
                        strValue = reader.GetString(ordinal).ToString();
                        break;
                    case TypeAffinity.DateTime: // Internally, SQLite deals only with int64/double/string/null; 
                        // A DateTime affinity comes from the column's declared type, and
                        // GetDateTime converts the stored text or number before it is formatted,
                        // again with the current culture.
                        strValue = reader.GetDateTime(ordinal).ToString();
                        break;
                    default:
                        // Any other affinity, such as a NULL value or a blob, yields null rather
                        // than text.
                        strValue = null;
                        break;
                }
            }

            return strValue;
        }

        /// <summary>
        /// Utility method to read an int field from SQLite reader if the column exists
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private int? ReadIntIfExists(SQLiteDataReader reader, string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);
            // Null here stands only for an absent column; for a present one the value is read with
            // GetInt32 directly.
            return ordinal >= 0 ? (int?)reader.GetInt32(ordinal) : (int?)null;
        }

        /// <summary>
        /// Utility method to parse decimal fields from SQLite reader and ensure NaN is not returned
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private decimal? ReadDecimalIfExists(SQLiteDataReader reader, string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);
            // The ordinal is used here only as a presence test. GetNanCheckedDecimal looks the
            // column up again by name and may itself return null, so null means either an absent
            // column or a value that is not a usable number.
            return ordinal >= 0 ? (decimal?)GetNanCheckedDecimal(reader, columnName) : (decimal?)null;
        }

        /// <summary>
        /// Utility method to read a bool field from SQLite reader if the column exists
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private bool? ReadBoolIfExists(SQLiteDataReader reader, string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);
            // A present column is read with GetBoolean directly, so null only ever means the
            // column was not found.
            return ordinal >= 0 ? (bool?)reader.GetBoolean(ordinal) : (bool?)null;
        }

        /// <summary>
        /// Utility method to parse decimal fields from SQLite reader and ensure NaN is not returned
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private decimal? GetNanCheckedDecimal(SQLiteDataReader reader, string columnName)
        {
            // Starts as null, so any value that is not a double, Int64 or decimal, including
            // DBNull and text, comes back as null.
            decimal? val = null;
            try
            {
                int ordinal = reader.GetOrdinal(columnName);
                object valFromReader = reader.GetValue(ordinal);

                if (valFromReader is double)
                {
                    double dblVal = (double)valFromReader;
                    // NaN has no decimal form and maps to null, while e.g. 12.5 becomes 12.5m. The
                    // explicit conversion throws OverflowException for infinity or values beyond
                    // decimal's range, and that exception reaches the catch below.
                    val = !double.IsNaN(dblVal) ? (decimal?)dblVal : null;
                }
                else if (valFromReader is Int64)
                {
                    Int64 intVal = (Int64)valFromReader;
                    // SQLite hands INTEGER values back as Int64, and every Int64 fits in a
                    // decimal, e.g. 7 becomes 7m.
                    val = (decimal?)intVal;
                }
                else if (valFromReader is decimal)
                {
                    decimal decVal = (decimal)valFromReader;
                    val = (decimal?)decVal;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown with a bare throw, which keeps the
                // original stack trace; the calling Fetch method then fails and its using blocks
                // close the connection.
                Log.Error("Error parsing SQLite decimal.", ex, null);
                throw;
            }

            return val;

        }

        #endregion
    }
}
