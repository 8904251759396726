/*
 * Gives derived items a StateBag-backed view state that a host can track, save and reload through
 * IStateManager. The explicit interface members only forward to the public methods, so both routes
 * share one bag and one tracking flag.
 */
using System.ComponentModel;
using System.Web.UI;

namespace Utils.Web.UI
{
    public abstract class StateManagedItem : IStateManagedItem, IStateManager
    {
        private bool trackingViewState;
        private StateBag viewState;

        public StateManagedItem()
        {
            viewState = new StateBag();
        }

        protected StateBag ViewState
        {
            get { return viewState; }
        }

        [Browsable(false)]
        public bool IsTrackingViewState
        {
            get { return trackingViewState; }
        }

        public void LoadViewState(object state)
        {
            ((IStateManager)ViewState).LoadViewState(state);
        }

        public object SaveViewState()
        {
            return ((IStateManager)ViewState).SaveViewState();
        }

        public void TrackViewState()
        {
            // The flag is set before the bag starts tracking and is never cleared, so once true it
            // stays true for the item's life.
            trackingViewState = true;
            ((IStateManager)ViewState).TrackViewState();
        }

        #region IStateManager Members

        [Browsable(false)]
        bool IStateManager.IsTrackingViewState
        {
            get { return IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object state)
        {
            LoadViewState(state);
        }

        object IStateManager.SaveViewState()
        {
            return SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }

        #endregion

        public void SetDirty()
        {
            // Marks every entry in the bag as changed, so the next SaveViewState also writes
            // values assigned before tracking began, which the bag would otherwise leave out.
            viewState.SetDirty(true);
        }
    }
}
