/*
 * Describes one validator of a field as a string attribute dictionary and builds the validator
 * object from it. Name, ErrorText and ValidatorType are stored in that dictionary under those
 * keys, beside any extra attributes. CreateValidator passes the whole dictionary to the new
 * validator's constructor, which reads its own settings from it.
 */
using System;
using System.Collections.Generic;
using Utils.Collections;

namespace Utils.Web.SchemaValidator
{
    public class SchemaFieldValidatorNode
    {
        private SchemaFieldNode _parent;
        private Dictionary<string, string> _attributes;

        public SchemaFieldValidatorNode(SchemaFieldNode Parent, string Name)
        {
            // Must be created before the Name setter runs, since each named property writes into
            // this dictionary.
            _attributes = new Dictionary<string, string>();
            this.Parent = Parent;
            this.Name = Name;
        }

        public SchemaFieldValidatorNode(SchemaFieldNode Parent, String Name, String ErrorText)
            : this(Parent, Name)
        {
            this.ErrorText = ErrorText;
        }

        public SchemaFieldValidatorNode(SchemaFieldNode Parent, String Name, String ErrorText, String ValidatorType)
            : this(Parent, Name, ErrorText)
        {
            this.ValidatorType = ValidatorType;
        }

        public SchemaFieldNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public String ValidatorType
        {
            get { return _attributes["ValidatorType"]; }
            set { _attributes["ValidatorType"] = value; }
        }

        public String ErrorText
        {
            // Throws KeyNotFoundException if the node was built without an error text.
            get { return _attributes["ErrorText"]; }
            set { _attributes["ErrorText"] = value; }
        }

        public String Name
        {
            get { return _attributes["Name"]; }
            set { _attributes["Name"] = value; }
        }


        public Object this[String key]
        {
            get { return _attributes[key]; }
        }

        public ValidatorBase CreateValidator()
        {
            // Type.GetType searches this assembly and mscorlib unless the name is
            // assembly-qualified. The type needs a public constructor that takes the dictionary,
            // as the validators here have.
            return (ValidatorBase)Activator.CreateInstance(Type.GetType(this.ValidatorType), _attributes);
        }

        internal void SetAttribute(String key, String value)
        {
            // Uses Add, so any key already stored throws ArgumentException, including Name,
            // ErrorText or ValidatorType once they are set.
            _attributes.Add(key, value);
        }
    }
}
