namespace Utils.Web.UI.WebControls.GridViewHelper
{
	/// <summary>
	/// 分组事件
	/// </summary>
    /// <param name="groupName">分组名称</param>
    /// <param name="values">该分组的值</param>
	/// <param name="row">生成的新的GridViewRow对象</param>
    public delegate void GroupEvent(string groupName, object[] values, System.Web.UI.WebControls.GridViewRow row);
}
