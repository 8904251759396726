/*
 * Wraps one framework RegularExpressionValidator so its ValidationExpression can be set here.
 * CreateValidator returns that same held instance, carrying the pattern.
 */
using System.Web.UI.WebControls;

namespace Utils.Web.UI.WebControls
{
    public class RegularExpressionValidator : Validator
    {
        private System.Web.UI.WebControls.RegularExpressionValidator _vld = new System.Web.UI.WebControls.RegularExpressionValidator();
        public string ValidationExpression
        {
            get
            {
                return _vld.ValidationExpression;
            }
            set
            {
                _vld.ValidationExpression = value;
            }
        }
        protected override System.Web.UI.WebControls.BaseValidator CreateValidator()
        {
            return _vld;
        }
    }
}
