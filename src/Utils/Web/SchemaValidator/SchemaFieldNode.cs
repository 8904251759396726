/*
 * Holds one named field of a schema and hands its work to the provider reached through the parent
 * schema. Validation goes to that provider together with the field's name and the schema's name.
 * The validator list is either supplied at construction or fetched from the provider the first
 * time it is read.
 */
using System;

namespace Utils.Web.SchemaValidator
{
    public class SchemaFieldNode
    {
        private SchemaNode _parent;
        private string _name;
        private SchemaFieldValidatorNodeCollection _validatores;

        public SchemaFieldNode(SchemaNode parent, string name)
        {
            this.Name = name;
            this.Parent = parent;
            this._validatores = null;
        }

        public SchemaFieldNode(SchemaNode parent, String name, SchemaFieldValidatorNodeCollection Validators)
            : this(parent, name)
        {
            this._validatores = Validators;
        }

        public SchemaNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public SchemaValidatorProvider Provider
        {
            get { return Parent.Provider; }
        }

        public SchemaFieldValidatorNodeCollection Validatores
        {
            get
            {
                // Fetched once and then cached; a field built without a collection needs a parent
                // whose provider knows both names.
                if (_validatores == null)
                {
                    _validatores = Provider.GetValidators(this.Name, this.Parent.Name);
                }
                return _validatores;
            }
        }

        public String[] Validate(Object obj)
        {
            // Returns the provider's error texts; with XmlSchemavalidatorProvider an empty array
            // means the value passed every validator.
            return Provider.Validate(Name, Parent.Name, obj);
        }
    }
}
