namespace Utils.Web.UI.WebControls.GridViewHelper
{
    /// <summary>
    /// 列统计信息
    /// </summary>
    public class GridViewSummary
    {
        /// <summary>
        /// 统计列名称
        /// </summary>
        public string Column { get; set; }
    }
}
