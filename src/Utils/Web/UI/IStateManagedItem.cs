using System.Web.UI;

namespace Utils.Web.UI
{
    /// <summary>
    /// 阐明可控制视状态且指明是否需要进行处理操作和给自身做上需要处理标记的能力
    /// </summary>
    public interface IStateManagedItem : IStateManager
    {
        /// <summary>
        /// 给自身做上需要处理标记
        /// </summary>
        void SetDirty();
    }
}
