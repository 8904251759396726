/*
 * Keys schemas by Name; the indexer returns null for an unknown name, and adding a second schema
 * with the same name throws.
 */
using System;
using Utils.Collections;

namespace Utils.Web.SchemaValidator
{
    public class SchemaNodeCollection : HashCollection<SchemaNode>
    {
        protected override object GetHashCode(SchemaNode item)
        {
            return item.Name;
        }

        public SchemaNode this[String schemaName]
        {
            get { return FindValue(schemaName); }
        }
    }
}
