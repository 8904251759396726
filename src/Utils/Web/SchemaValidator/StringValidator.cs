/*
 * Checks non-empty text for length and forbidden characters using the MinLength, MaxLength and
 * InvalidCharacters attributes.
 */
using System;
using System.Collections.Generic;

namespace Utils.Web.SchemaValidator
{
    public class StringValidator : ValidatorBase
    {
        public StringValidator(Dictionary<string, string> attributes)
            : base(attributes)
        {
        }

        public Int32 MinLength
        {
            get { return int.Parse(this["MinLength"]); }
        }

        public Int32 MaxLength
        {
            get { return int.Parse(this["MaxLength"]); }
        }

        public string InvalidCharacters
        {
            get { return this["InvalidCharacters"]; }
        }

        public override bool Validate(object obj)
        {
            if (base.Validate(obj))
            {
                return true;
            }

            try
            {
                // The framework StringValidator throws on a failed check, and the catch turns
                // that, or a missing or non-numeric attribute, into false. With MinLength 2,
                // MaxLength 5 and InvalidCharacters "<>", "abc" passes while "a" and "ab<" fail.
                System.Configuration.StringValidator check = new System.Configuration.StringValidator(this.MinLength, this.MaxLength, InvalidCharacters);
                check.Validate(Convert.ToString(obj));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
