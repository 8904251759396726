/*
 * A StateManagedCollection specialized to Validator items that adds no members.
 */
using System.Web.UI.WebControls;

namespace Utils.Web.UI.WebControls
{
    public class ValidatorCollection : StateManagedCollection<Validator>
    {
    }
}
