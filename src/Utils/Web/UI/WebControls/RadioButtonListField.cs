/*
 * Makes a SelectorField use a RadioButtonList. It selects the item whose value equals the bound
 * value's ToString(); when nothing matches, the selection is left unchanged.
 */
using System.Web.UI.WebControls;

namespace Utils.Web.UI.WebControls
{
    public class RadioButtonListField : SelectorField
    {
        protected override void SetSelection(ListControl lst, object Value)
        {
            ListItem item = lst.Items.FindByValue(Value.ToString());

            if(item != null)
                item.Selected = true;
        }
        protected override ListControl CreateListControl()
        {
            return new RadioButtonList();
        }
    }
}
