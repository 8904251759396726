/*
 * Exposes a framework comparison validator through the Validator base. The three properties read
 * and write one held CompareValidator, and CreateValidator returns that same instance, so the
 * validator it hands out carries these settings.
 */
using System;
using System.Web.UI.WebControls;

namespace Utils.Web.UI.WebControls
{
    public class CompareValidator : Validator
    {
        /// <summary>
        /// Created once with this object and never replaced, so the property accessors and
        /// CreateValidator all work on the same validator.
        /// </summary>
        private System.Web.UI.WebControls.CompareValidator _vld = new System.Web.UI.WebControls.CompareValidator();
        public ValidationCompareOperator Operator
        {
            get
            {
                return _vld.Operator;
            }
            set
            {
                _vld.Operator = value;
            }
        }
        public ValidationDataType Type
        {
            get
            {
                return _vld.Type;
            }
            set
            {
                _vld.Type = value;
            }
        }
        public String ValueToCompare
        {
            get
            {
                return _vld.ValueToCompare;
            }
            set
            {
                _vld.ValueToCompare = value;
            }
        }
        protected override System.Web.UI.WebControls.BaseValidator CreateValidator()
        {
            return _vld;
        }
    }
}
