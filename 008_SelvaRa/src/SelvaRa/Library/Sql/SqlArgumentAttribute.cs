/*
 * Tags members with a SQL text fragment, exposed through the read-only Name property.
 */
using System;

namespace SelvaRa.Library.Sql
{
    public class SqlArgumentAttribute : Attribute
    {
        public SqlArgumentAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
