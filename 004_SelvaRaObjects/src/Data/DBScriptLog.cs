/*
 * Records one applied database script, keyed by script name, applier and apply time together;
 * IsNew is not overridden, so it always reports false.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class DBScriptLog : ObjectBase
    {
        public override object[] GetKeyValues()
        {
            return new object[] { this.ScriptName, this.UpdatedBy, this.DateApplied };
        }
        public string ScriptName { get; set; }
        public string ScriptPurpose { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime DateApplied { get; set; }
    }
}
