namespace Utils.Web.UI.WebControls.GridViewHelper
{
	/// <summary>
	/// 获取统计结果的逻辑
	/// </summary>
	/// <param name="column">统计列名称</param>
    /// <param name="groupName">统计区域所属的分组名称</param>
    /// <returns></returns>
    public delegate object SummaryResultMethod(string column, string groupName);
}
