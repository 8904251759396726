/*
 * Reverses the base empty check: a null value or one whose text is empty fails, and anything else
 * passes.
 */
using System;
using System.Collections.Generic;

namespace Utils.Web.SchemaValidator
{
    public class RequiredValidator : ValidatorBase
    {
        public RequiredValidator(Dictionary<string,string> attributes):base(attributes)
        {
            
        }

        public override bool Validate(Object obj)
        {
            return !base.Validate( obj );
        }
    }
}
