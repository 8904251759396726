namespace Utils.Web.UI.WebControls.GridViewHelper
{
	/// <summary>
	/// 自定义的统计操作过程
	/// </summary>
	/// <param name="column">统计列名称</param>
	/// <param name="groupName">统计区域所属的分组名称</param>
	/// <param name="value">该列的值</param>
	public delegate void CustomSummaryOperation(string column, string groupName, object value);
}
