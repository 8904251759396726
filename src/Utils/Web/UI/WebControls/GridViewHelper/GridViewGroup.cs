namespace Utils.Web.UI.WebControls.GridViewHelper
{
    /// <summary>
    /// 分组信息
    /// </summary>
    public class GridViewGroup
    {
        /// <summary>
        /// 分组名称
        /// </summary>
        public string Name { get; set; }
    }
}
