/*
 * Carries the entity built by EntityDataSourceView to the OnInserted and OnUpdated handlers.
 */
using System;

namespace Utils.Web.UI.WebControls
{
    public class EntityEventArgs : EventArgs
    {
        public object Entity { get; private set; }
        public EntityEventArgs(object entity)
        {
            Entity = entity;
        }
    }
}
