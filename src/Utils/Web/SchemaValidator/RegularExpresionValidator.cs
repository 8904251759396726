/*
 * Validates non-empty text against the pattern stored under the "reqex" attribute.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Utils.Web.SchemaValidator
{
    public class RegularExpresionValidator : ValidatorBase
    {
        public RegularExpresionValidator(Dictionary<string, string> attributes)
            : base(attributes)
        {
        }

        public String ReqularExpression
        {
            get
            {
                return this["reqex"]; 
            }
        }

        public override bool Validate(object obj)
        {
            if (base.Validate(obj))
            {
                return true;
            }

            // IsMatch finds a match anywhere in the text, so the pattern "[0-9]+" accepts "ab12";
            // only an anchored pattern such as "^[0-9]+$" tests the whole value.
            return Regex.IsMatch(obj.ToString(), ReqularExpression);
        }
    }
}
