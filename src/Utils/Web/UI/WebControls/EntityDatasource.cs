/*
 * Declares a data source control that hands out EntityDataSourceView views and carries an entity
 * type, custom sorting and paging switches, a DataSource object and three events. Every setting
 * except DataSource lives in view state, so it survives postbacks. Handlers are kept in the
 * control's Events list and invoked through the On methods.
 */
using System;
using System.ComponentModel;
using System.Web.Compilation;
using System.Web.UI;

namespace Utils.Web.UI.WebControls
{
    [ToolboxData("<{0}:EntityDatasource runat=server></{0}:EntityDatasource>")]
    [DefaultProperty("Text")]
    public class EntityDatasource : DataSourceControl 
    {
		protected override DataSourceView GetView(string viewName)
        {
            // A new view is built on every call for any viewName; nothing is cached here.
            return new EntityDataSourceView(this, viewName);
        }

        /// <summary>
        /// An auto-property outside view state, so it has to be set again on each request.
        /// </summary>
        [Browsable(false)]
        public object DataSource { get; set; }

        [Browsable(false)]
        public Type EntityType
        {
            get
            {
                // A missing or non-Type entry falls back to typeof(object), so this getter never
                // returns null.
                Type value = ViewState["EntityType"] as Type;
                return value ?? typeof(object);
            }
            set { ViewState["EntityType"] = value; }
        }

        [Browsable(true)]
        public string TypeName
        {
            get { return EntityType.ToString(); }
            // With throwOnError false, an unknown name gives null, which is stored; EntityType
            // then reads back as typeof(object), so a bad name raises no error here.
            set { EntityType = BuildManager.GetType(value, false, false); }
        }

        [Browsable(true)]
        public bool AllowCustomSorting
        {
            get
            {
                object o = ViewState["AllowCustomSorting"];
                return (o == null) ? false : (bool)o;
            }
            set { ViewState["AllowCustomSorting"] = value; }
        }

        [Browsable(true)]
        public bool AllowCustomPaging
        {
            get
            {
                object o = ViewState["AllowCustomPaging"];
                return (o == null) ? false : (bool)o;
            }
            set { ViewState["AllowCustomPaging"] = value; }
        }

        /// <summary>
        /// Each event is stored in Events under its own constant key, so add, remove and the
        /// matching On method must use the same constant.
        /// </summary>
        private const string EventInserted = "Inserted";
        public event EventHandler<EntityEventArgs> Inserted
        {
            add { Events.AddHandler(EventInserted, value); }
            remove { Events.RemoveHandler(EventInserted, value); }
        }

        private const string EventUpdated = "Updated";
        public event EventHandler<EntityEventArgs> Updated
        {
            add { Events.AddHandler(EventUpdated, value); }
            remove { Events.RemoveHandler(EventUpdated, value); }
        }

        private const string EventFill = "Fill";
        public event EventHandler<EntityFillEventArgs> Fill
        {
            add { Events.AddHandler(EventFill, value); }
            remove { Events.RemoveHandler(EventFill, value); }
        }

        protected internal virtual void OnInserted(object sender, EntityEventArgs e)
        {
            // The sender argument is ignored and handlers always receive this control as sender;
            // the null check covers the case where no handler was added.
            var handler = Events[EventInserted] as EventHandler<EntityEventArgs>;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected internal virtual void OnUpdated(object sender, EntityEventArgs e)
        {
            var handler = Events[EventUpdated] as EventHandler<EntityEventArgs>;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected internal virtual void OnFill(object sender, EntityFillEventArgs e)
        {
            var handler = Events[EventFill] as EventHandler<EntityFillEventArgs>;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
