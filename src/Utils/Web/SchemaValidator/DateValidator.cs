/*
 * Validates dates against the "DateFormat" attribute, which is read on each call from the
 * attribute dictionary given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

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
        /// Null or empty text passes; any other value must parse with DateFormat.
        /// </summary>
        public override bool Validate(object obj)
        {
            if (base.Validate(obj))
            {
                return true;
            }
            DateTime date;
            // This is an exact parse with invariant culture: the format "dd/MM/yyyy" accepts
            // "05/03/2020" and rejects "2020-03-05".
            return DateTime.TryParseExact(obj.ToString(), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }
    }
}
