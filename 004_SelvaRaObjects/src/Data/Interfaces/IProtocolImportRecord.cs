/*
 * Extends IImportRecord with a settable list of existing database protocol result ids.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data.Interfaces
{
    public interface IProtocolImportRecord : IImportRecord
    {
        List<int> ExistingDbProtocolResultIds { get; set; }
    }
}
