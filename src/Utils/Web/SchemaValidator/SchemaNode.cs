/*
 * Holds a named schema, the provider that owns it, and its fields. The fields come either from the
 * constructor or, on first read, from Provider.GetFields with this schema's name, and are kept
 * after that.
 */
using System;

namespace Utils.Web.SchemaValidator
{
    public class SchemaNode
    {
        private string _name;
        private SchemaValidatorProvider _provider;
        private SchemaFieldNodeCollection _fields;

        public SchemaNode( SchemaValidatorProvider provider, String SchemaName) 
        {
            this.Name = SchemaName;
            this.Provider = provider;
            _fields = null;
        }

        public SchemaNode(SchemaValidatorProvider provider, String SchemaName, SchemaFieldNodeCollection fields)
            : this(provider, SchemaName)
        {
            _fields = fields;
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public SchemaValidatorProvider Provider
        {
            get { return _provider; }
            set { _provider = value; }
        }
        
        public SchemaFieldNodeCollection Fields
        {
            get
            {
                // When no collection was given, Provider must be set before the first read;
                // XmlSchemavalidatorProvider passes a collection in when it builds each schema.
                if (_fields == null)
                {
                    _fields = Provider.GetFields(Name);
                }
                return _fields;
            }
        }
    }
}
