using System.Collections;
using System.Web.UI;

namespace Utils.Web.UI
{
    /// <summary>
    /// Typed list of state managed items kept in view state. The page parser fills it from markup
    /// through the typed indexer and Add.
    /// </summary>
    public class StateManagedCollection<T> : StateManagedCollection
        where T : class, IStateManagedItem
    {
        public T this[int index]
        {
            get { return (T)((IList)this)[index]; }
        }

        public int Add(T item)
        {
            return ((IList)this).Add(item);
        }

        public void TrackViewState()
        {
            ((IStateManager)this).TrackViewState();
        }

        protected override void SetDirtyObject(object o)
        {
            ((IStateManagedItem)o).SetDirty();
        }
    }
}
