/*
 * Turns view placement requests into RegionChanged events. It keeps no record of regions or views,
 * so subscribers must do the actual placing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils.CompositUI
{
    public enum RegionChange { Set, Append, Remove }

    /// <summary>
    /// Carries the kind of change, the target region name and the view to RegionChanged
    /// subscribers.
    /// </summary>
    public class RegionChangesEventArgs : EventArgs
    {
        public RegionChange Change { get; set; }

        public String RegionName { get; set; }

        public IView Control { get; set; }

        public RegionChangesEventArgs(RegionChange Change,String RegionName, IView Control)
        {
            this.Change = Change;
            this.Control = Control;
            this.RegionName = RegionName;
        }
    }

    public class RegionManager
    {
        /// <summary>
        /// Set, Append and Remove differ only in the RegionChange value they send, and region names
        /// are not checked here.
        /// </summary>
        public void SetView(String RegionName,IView view)
        {
            this.OnRegionChanged(new RegionChangesEventArgs(RegionChange.Set, RegionName, view)); 
        }

        public void AppendView(String RegionName,IView view)
        {
            this.OnRegionChanged(new RegionChangesEventArgs(RegionChange.Append,RegionName, view)); 
        }

        public void RemoveView(String RegionName,IView view)
        {
            this.OnRegionChanged(new RegionChangesEventArgs(RegionChange.Remove, RegionName,view)); 
        }

        public event EventHandler<RegionChangesEventArgs> RegionChanged;

        /// <summary>
        /// With no subscribers, the request is discarded without error.
        /// </summary>
        protected virtual void OnRegionChanged(RegionChangesEventArgs e)
        {
            if (RegionChanged != null)
                RegionChanged(this, e);
        }
    }
}
