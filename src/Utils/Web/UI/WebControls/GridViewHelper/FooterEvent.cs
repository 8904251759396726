namespace Utils.Web.UI.WebControls.GridViewHelper
{
	/// <summary>
	/// 页尾事件
	/// </summary>
	/// <param name="row">生成的新的GridViewRow对象</param>
	public delegate void FooterEvent(System.Web.UI.WebControls.GridViewRow row);
}
