/*
 * Lets a caller define an M500 file type with a given encrypted size and a comma delimiter by
 * passing the fill step as a delegate instead of writing a subclass.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.M500;

namespace SelvaRa.Services.Import.Factory.M500
{
    public class M500DefaultRecordBuilder : M500RecordBuilder
    {
        private Action<M500ImportContainer, IEnumerable<string>> _fillData;

        public M500DefaultRecordBuilder(
            M500ImportFileType fileType,
            int encryptedSize,
            Action<M500ImportContainer, IEnumerable<string>> fillData)
            : base(fileType, encryptedSize, ",")
        {
            // Null is rejected here, so FillData never invokes a null delegate.
            _fillData = fillData ?? throw new ArgumentNullException(nameof(fillData));
        }

        protected override void FillData(M500ImportContainer container, IEnumerable<string> rows) =>
            _fillData(container, rows);
    }
}
