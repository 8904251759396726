/*
 * Wraps one framework CustomValidator for the Validator base. The client function name and server
 * handlers are forwarded to it, and CreateValidator returns that same instance.
 */
using System.Web.UI.WebControls;

namespace Utils.Web.UI.WebControls
{
    public class CustomValidator : Validator
    {
        private System.Web.UI.WebControls.CustomValidator _vld = new System.Web.UI.WebControls.CustomValidator();

        public string ClientValidationFunction
        {
            get
            {
                return _vld.ClientValidationFunction;
            }
            set
            {
                _vld.ClientValidationFunction = value;
            }
        }
        /// <summary>
        /// Adding or removing a handler here changes the ServerValidate subscriptions of the held
        /// validator; nothing is stored on this object.
        /// </summary>
        public event ServerValidateEventHandler ServerValidator
        {
            add
            {
                _vld.ServerValidate += value;
            }
            remove
            {
                _vld.ServerValidate -= value;
            }
        }
        protected override System.Web.UI.WebControls.BaseValidator CreateValidator()
        {
            return _vld;
        }
    }
}
