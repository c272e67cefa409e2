/*
 * Describes the layout of one M500 file: a template type, a repetition count, an ordered list of
 * field types, and an optional sample name, rejection count and sample type id. The parameterless
 * constructor gives an empty template of type None with zero reps and leaves SampleName null. The
 * second constructor defaults the name to an empty string.
 */
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Parsing
{
    public class M500FileParseTemplate
    {
        public M500FileParseTemplateType TemplateType { get; set; }

        public short NumReps { get; set; }

        public string SampleName { get; set; }

        public short RejectionCount { get; set; }

        public int SampleTypeId { get; set; }

        public List<M500FieldType> FieldList { get; set; }

        public M500FileParseTemplate()
        {
            TemplateType = M500FileParseTemplateType.None;
            NumReps = 0;

            FieldList = new List<M500FieldType>();
        }

        public M500FileParseTemplate(M500FileParseTemplateType type, short numReps, List<M500FieldType> list, string name = "",
            short rejCount = 0, SampleType sampleTypeId = SampleType.Sample)
        {
            TemplateType = type;
            NumReps = numReps;
            // Stores the caller's list reference, so later edits to that list show up in
            // FieldList.
            FieldList = list;

            SampleName = name;
            RejectionCount = rejCount;
            // The enum is kept as its int value, so SampleTypeId can hold any integer once it is
            // set directly.
            SampleTypeId = (int)sampleTypeId;
        }
    }
}
