using System;
using System.Collections.Generic;

namespace Utils.Web.SchemaValidator
{
    public class DateValidator : ValidatorBase
    {
        public DateValidator(Dictionary<string, string> attributes)
            : base(attributes)
        {
        }

        public String DateFormat
        {
            get { return this["DateFormat"]; }
        }

        /// <summary>
        /// Null or empty text passes and every other value fails.
        /// </summary>
        public override bool Validate(object obj)
        {
            if (base.Validate(obj))
            {
                return true;
            }
            return false;
        }
    }
}
