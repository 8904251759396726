namespace Utils.Web.UI.WebControls.GridViewHelper
{
	/// <summary>
	/// 默认支持的简单统计类型
	/// </summary>
    public enum SummaryOperation
    {
		/// <summary>
		/// 求和
		/// </summary>
        Sum,
		/// <summary>
		/// 求平均值
		/// </summary>
        Avg,
		/// <summary>
		/// 求数目
		/// </summary>
        Count,
		/// <summary>
		/// 进行自定义的统计
		/// </summary>
        Custom
    }
}
