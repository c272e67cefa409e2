/*
 * Models one DP900 protocol run as a tree. The record holds vial groups, signatures and named
 * summaries, and each summary holds description/value items plus an optional table made of a
 * header and text rows. The constructors create every list empty, so a record or summary can be
 * filled by appending.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.DP900
{
    public class DP900ProtocolRecord : IImportRecord
    {
        #region Constructors

        public DP900ProtocolRecord()
        {
            SummaryData = new List<DP900Summary>();
            // Each entry is one group of vial rows kept as its own sequence, so the grouping is
            // preserved instead of all vials being flattened into one list.
            VialGroups = new List<IEnumerable<DP900VialRecord>>();
            Signatures = new List<DP900SignatureRecord>();
        }

        #endregion

        #region Properties

        public ProtocolType ProtocolTypeId { get; set; }
        public DateTimeOffset? StartedDate { get; set; }
        public DateTimeOffset? CompletedDate { get; set; }
        public string Name { get; set; }
        public List<IEnumerable<DP900VialRecord>> VialGroups { get; set; }
        public List<DP900SignatureRecord> Signatures { get; set; }
        public List<DP900Summary> SummaryData { get; set; }
        /// <summary>
        /// Requires StartedDate, and a null value throws InvalidOperationException. Only the
        /// DateTime part is passed to the conversion, so the offset is dropped.
        /// </summary>
        public long ImportKey => StartedDate.Value.DateTime.ToUnixTimeSeconds();
        public bool? Passed { get; set; }

        #endregion
    }

    public class DP900Summary
    {
        #region Constructors

        public DP900Summary(string testName)
        {
            TestName = testName;
            Items = new List<DP900SummaryItem>();
        }

        #endregion

        #region Properties

        public string TestName { get; }
        public List<DP900SummaryItem> Items { get; }
        /// <summary>
        /// Stays null unless a table is attached, whereas Items is always created by the
        /// constructor.
        /// </summary>
        public DP900SummaryTable TableData { get; set; }

        #endregion
    }

    public class DP900SummaryItem
    {
        #region Constructors

        public DP900SummaryItem(string description, string value)
        {
            Description = description;
            Value = value;
        }

        #endregion

        #region Properties

        public string Description { get; }
        public string Value { get; }

        #endregion
    }

    public class DP900SummaryTable
    {
        #region Constructors

        public DP900SummaryTable(string header)
        {
            Header = header;
            Rows = new List<string>();
        }

        #endregion

        #region Properties

        public string Header { get; }
        public List<string> Rows { get; }

        #endregion
    }
}
