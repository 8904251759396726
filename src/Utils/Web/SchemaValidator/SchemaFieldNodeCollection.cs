/*
 * Keys fields by Name, so the indexer finds a field by its name and gives null when it is absent,
 * and adding a duplicate name throws.
 */
using System;
using Utils.Collections;

namespace Utils.Web.SchemaValidator
{
    public class SchemaFieldNodeCollection : HashCollection<SchemaFieldNode>
    {
        protected override object GetHashCode(SchemaFieldNode item)
        {
            return item.Name;
        }

        public SchemaFieldNode this[String field]
        {
            get { return FindValue(field); }
        }
    }
}
