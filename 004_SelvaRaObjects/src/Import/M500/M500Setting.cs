/*
 * Immutable record of one setting: an ID, a data type name and the value kept as a string, all
 * fixed by the constructor.
 */
namespace SelvaRa.Objects.Import.M500
{
    public class M500Setting
    {
        public M500Setting(string iD, string dataType, string value)
        {
            this.ID = iD;
            this.DataType = dataType;
            this.Value = value;
        }

        public string ID { get; }
        public string DataType { get; }
        public string Value { get; }
    }
}
