/*
 * Keys a field's validators by Name so they can be looked up by name.
 */
using System;
using System.Text;
using Utils.Collections;

namespace Utils.Web.SchemaValidator
{
    public class SchemaFieldValidatorNodeCollection : HashCollection<SchemaFieldValidatorNode>
    {
        protected override object GetHashCode(SchemaFieldValidatorNode item)
        {
            return item.Name;
        }

        public SchemaFieldValidatorNode this[String validatorName]
        {
            get { return FindValue(validatorName); }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Writes each ErrorText on its own line. The order follows Hashtable enumeration, not
            // the order in which validators were added.
            foreach (SchemaFieldValidatorNode validator in this)
            {
                sb.AppendLine(validator.ErrorText);
            }
            return sb.ToString();
        }
    }
}
