#region

using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

#endregion

namespace Utils.Web.UI.WebControls
{
    /// <summary>
    /// <para>Renders a column in a <see cref="T:System.Web.UI.WebControls.DataGrid"/> control based on a specified field from the data source.</para>
    /// </summary>
    public abstract class SelectorField : BoundField
    {
        private ListItemCollection _items;

        #region Public & protected properties

        [DefaultValue(""), Bindable(true), Localizable(true), Category("Appearance")]
        public string DataTextField
        {
            get { return (string)ViewState["DataTextField"] ?? string.Empty; }
            set { ViewState["DataTextField"] = value; }
        }

        [Localizable(true), DefaultValue(""), Bindable(true), Category("Appearance")]
        public string DataValueField
        {
            get { return (string)ViewState["DataValueField"] ?? string.Empty; }
            set { ViewState["DataValueField"] = value; }
        }

        [DefaultValue(""), Bindable(true), Localizable(true), Category("Appearance")]
        public string DataSourceID
        {
            get { return (string)ViewState["DataSourceID"] ?? string.Empty; }
            set { ViewState["DataSourceID"] = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="T:Utils.Web.UI.WebControls.SelectorField.ReadOnlyType"/> value controlling the display of the control in the ReadOnly state
        /// </summary>
        [Bindable(true),
         DefaultValue(ReadOnlyType.Text),
         Localizable(true),
         Category("Appearance")]
        public ReadOnlyType ReadType
        {
            get
            {
                var type = ViewState["ReadType"];
                return type != null ? (ReadOnlyType)type : ReadOnlyType.Text;
            }
            set { ViewState["ReadType"] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is populated with additional, statically declared values in addition to bound or stateful values.
        /// </summary>
        [Bindable(true), Localizable(true), Category("Appearance"), DefaultValue(false)]
        public bool AppendDataBoundItems
        {
            get
            {
                var append = ViewState["AppendDataBoundItems"];
                return append != null && (bool)append;
            }
            set { ViewState["AppendDataBoundItems"] = value; }
        }

        /// <summary>
        /// Gets a collection of <see cref="T:System.Web.UI.WebControls.ListItem"/> objects that represents the items in the Select/DropDown list control.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Web.UI.WebControls.ListItemCollection"/> object that contains <see cref="T:System.Web.UI.WebControls.ListItem"/> objects.
        /// </returns>
        [MergableProperty(false), PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual ListItemCollection Items
        {
            get { return _items ?? (_items = new ListItemCollection()); }
        }

        #endregion

        #region Overrides of DataControlField

        public override void ExtractValuesFromCell(IOrderedDictionary dictionary,
            DataControlFieldCell cell,
            DataControlRowState rowState,
            bool includeReadOnly)
        {
            // The read condition must match the one in InitializeCell: Text display with no edit
            // or insert flag means the cell holds plain text, not a list control.
            if ((ReadType == ReadOnlyType.Text)
                && ((rowState & DataControlRowState.Edit) != DataControlRowState.Edit)
                && ((rowState & DataControlRowState.Insert) != DataControlRowState.Insert))
            {
                base.ExtractValuesFromCell(dictionary, cell, rowState, includeReadOnly);
            }
            else
            {
                var list = cell.Controls[0] as ListControl;
                // In every other state the cell's first control is the list created in
                // InitializeCell, and its selected value is what gets stored.
                dictionary.Add(DataField, list.SelectedValue);
            }
        }

        public override void InitializeCell(DataControlFieldCell cell,
            DataControlCellType cellType,
            DataControlRowState rowState,
            int rowIndex)
        {
            if (cellType == DataControlCellType.DataCell)
            {
                // If were in Read-Only mode, nothing to do but wait for the data to come through
                if ((ReadType == ReadOnlyType.Text)
                    && ((rowState & DataControlRowState.Edit) != DataControlRowState.Edit)
                    && ((rowState & DataControlRowState.Insert) != DataControlRowState.Insert))
                {
                    // Read-only text cells get no control; the display text is looked up when the
                    // cell is data-bound.
                    cell.DataBinding += OnDataBindField;
                }
                else
                {
                    ListControl ctrl = CreateListControl();
                    cell.Controls.Add(ctrl);
                    // The list is added before InitializeControl runs, because the id and static
                    // items are applied to cell.Controls[0].
                    InitializeControl(cell);
                    ctrl.DataTextField = DataTextField;
                    ctrl.DataValueField = DataValueField;
                    ctrl.DataSourceID = DataSourceID;
                    ctrl.AppendDataBoundItems = AppendDataBoundItems;
                    // Insert rows have no data item to preselect from, so the selection handler is
                    // attached only for edit and read-from-list rows.
                    if ((rowState & DataControlRowState.Insert) != DataControlRowState.Insert)
                    {
                        ctrl.DataBound += ctrl_DataBound;
                    }
                }
            }
            else
            {
                base.InitializeCell(cell, cellType, rowState, rowIndex);
            }
        }

        protected override void InitializeControl(DataControlFieldCell cell)
        {
            base.InitializeControl(cell);
            // Declared items are copied only when AppendDataBoundItems is set; otherwise binding
            // to the data source would replace them. Each row gets its own copies, so a selection
            // in one row does not reach the others.
            if (AppendDataBoundItems)
            {
                ((ListControl)cell.Controls[0]).Items.AddRange(Items.OfType<ListItem>().Select(i => new ListItem(i.Text, i.Value, i.Enabled) { Selected = i.Selected }).ToArray());
            }
        }

        private void ctrl_DataBound(object sender, global::System.EventArgs e)
        {
            var lst = (ListControl)sender;
            // The row's data item comes from the list's naming container, which is the grid row.
            object dataItem = DataBinder.GetDataItem(lst.NamingContainer);
            object value = DataBinder.GetPropertyValue(dataItem, DataField);
            SetSelection(lst, value);
        }

        protected abstract void SetSelection(ListControl lst, object Value);

        public enum ReadOnlyType
        {
            Text,
            ReadOnlyFromList
        }

        protected abstract ListControl CreateListControl();

        #endregion

        #region Overrides of BoundField

        protected override void OnDataBindField(object sender, global::System.EventArgs e)
        {
            var cell = (TableCell)sender;
            // The data source is looked up in the naming container of the grid, so it must sit
            // beside the grid, not inside a row.
            var ds = (IDataSource)Control.NamingContainer.FindControl(DataSourceID);
            if (ds != null)
            {
                // An empty name asks for the data source's default view.
                DataSourceView view = ds.GetView(string.Empty);
                DataSourceSelectArguments args = DataSourceSelectArguments.Empty;
                view.Select(args, delegate(IEnumerable datasource)
                {
                    object DataItem = DataBinder.GetDataItem(cell.NamingContainer);
                    // Finds lookup entries whose DataValueField equals this row's DataField value;
                    // the text from the first match is shown.
                    var texts = from cur in datasource.OfType<object>()
                        where DataBinder.GetPropertyValue(cur, DataValueField)
                            .Equals(DataBinder.GetPropertyValue(DataItem, DataField))
                        select DataBinder.GetPropertyValue(cur, DataTextField);
                    // When nothing matches, the cell text stays as it was.
                    if (texts.Count() > 0)
                    {
                        cell.Text = texts.First().ToString();
                    }
                });
            }
        }

        #endregion
    }
}
