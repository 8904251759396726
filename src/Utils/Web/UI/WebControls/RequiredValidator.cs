/*
 * Returns a new framework RequiredFieldValidator on each CreateValidator call; this class keeps no
 * settings of its own.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Utils.Web.UI.WebControls
{
    public class RequiredValidator : Validator
    {
        protected override System.Web.UI.WebControls.BaseValidator CreateValidator()
        {
            return new System.Web.UI.WebControls.RequiredFieldValidator();
        }
    }
}
