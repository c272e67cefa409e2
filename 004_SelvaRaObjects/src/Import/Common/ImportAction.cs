/*
 * Bit flags for import outcomes. The combined members are unions, so AddedWithDuplicates is 10 and
 * AddedAndUpdated is 6, and NotExecuted is 0.
 */
using System;

namespace SelvaRa.Objects.Import.Common
{
    [Flags]
    public enum ImportAction
    {
        NotExecuted = 0,
        Empty = 1,
        Added = 2,
        Updated = 4,
        Duplicates = 8,
        AddedWithDuplicates = 2 | 8,
        AddedAndUpdated = 2 | 4,
        Canceled = 16,
        MissingRelatedProtocols = 32,
        PartialAddOrUpdate = 64,
        SkippedUnsynchronized = 128
    }
}
