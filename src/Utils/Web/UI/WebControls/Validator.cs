/*
 * Describes a validator declaratively and builds a real BaseValidator from it: a subclass supplies
 * the concrete validator through CreateValidator, and InitValidator copies the stored settings
 * onto it. The strings and Display sit in the inherited view state and default to empty and
 * Dynamic.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Utils.Web.UI.WebControls
{
    public abstract class Validator : StateManagedItem
    {
        protected abstract BaseValidator CreateValidator();

        public string ValidationGroup
        {
            get { return ViewState["ValidationGroup"] as string ?? string.Empty; }
            set { ViewState["ValidationGroup"] = value; }
        }

        public string Text
        {
            get { return ViewState["Text"] as string ?? string.Empty; }
            set { ViewState["Text"] = value; }
        }

        public string ErrorMessage
        {
            get { return ViewState["ErrorMessage"] as string ?? string.Empty; }
            set { ViewState["ErrorMessage"] = value; }
        }

        /// <summary>
        /// Kept in a field, not in view state, which cannot serialize a Style.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Style Style
        {
            // Created on first read, and again after null is assigned, so this getter never
            // returns null.
            get { return _style ?? (_style = new Style()); }
            set { _style = value; }
        }
        private Style _style;

        public ValidatorDisplay Display
        {
            get
            {
                object o = ViewState["Display"];
                return o == null ? ValidatorDisplay.Dynamic : (ValidatorDisplay)o;
            }
            set { ViewState["Display"] = value; }
        }

        protected internal BaseValidator InitValidator()
        {
            // Each call gets a fresh validator from the subclass and copies the current settings
            // onto it.
            BaseValidator validator = CreateValidator();
            validator.Text = Text;
            validator.ErrorMessage = ErrorMessage;
            validator.ValidationGroup = ValidationGroup;
            validator.Display = Display;
            // MergeStyle copies only the style properties the validator has not already set, so
            // values CreateValidator puts on its style take precedence.
            validator.MergeStyle(Style);
            return validator;
        }
    }
}
