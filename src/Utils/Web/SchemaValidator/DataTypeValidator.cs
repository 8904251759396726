/*
 * Lets null or empty values pass through the base check, and otherwise asks
 * BaseCompareValidator.CanConvert whether the text converts to the ValidationDataType named by the
 * "DataType" attribute.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Utils.Web.SchemaValidator
{
    public class DataTypeValidator : ValidatorBase
    {
        public DataTypeValidator(Dictionary<string, string> attributes)
            : base(attributes)
        {
        }

        public ValidationDataType DataType
        {
            get
            {
                // Enum.Parse throws when the attribute holds no ValidationDataType name.
                return (ValidationDataType)Enum.Parse(typeof(ValidationDataType), this["DataType"]);
            }
        }

        public override bool Validate(object obj)
        {
            if (base.Validate(obj))
            {
                return true;
            }

            return BaseCompareValidator.CanConvert(obj.ToString(), this.DataType);
        }
    }
}
