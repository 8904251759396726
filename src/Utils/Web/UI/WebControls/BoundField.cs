#region

using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

#endregion

namespace Utils.Web.UI.WebControls
{
    /// <summary>
    /// Child elements in markup are parsed into properties such as Validators rather than added as
    /// controls.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class BoundField : global::System.Web.UI.WebControls.BoundField
    {
        private ValidatorCollection _validators;
        protected string ID
        {
            get
            {
                // The id is generated once and kept in view state, so an edit control gets the
                // same id on postback and validators still find it.
                string str = ViewState["__ID"] as string;
                if (str.IsNullOrEmpty())
                {
                    str = global::System.Guid.NewGuid().ToString();
                    ViewState["__ID"] = str;
                }
                return str;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [MergableProperty(false)]
        public virtual ValidatorCollection Validators
        {
            get
            {
                if (_validators == null)
                {
                    _validators = new ValidatorCollection();
                    // A collection created after tracking has started must begin tracking itself,
                    // or changes made to it are not saved to view state.
                    if (IsTrackingViewState)
                    {
                        _validators.TrackViewState();
                    }
                }
                return _validators;
            }
        }

        #region Overrides of DataControlField


        /// <summary>
        /// <para>Initializes a cell in a <see cref="T:System.Web.UI.WebControls.DataGrid"/> control when the cell is added to the <see cref="T:System.Web.UI.WebControls.DataControlRow"/> object.</para>
        /// </summary>
        /// <remarks>
        /// <para>Initialize the Validators property</para>
        /// </remarks>
        /// <param name="cell">A <see cref="T:System.Web.UI.WebControls.DataControlFieldCell"/> that represents the cell to initialize. </param>
        /// <param name="cellType">One of the <see cref="T:System.Web.UI.WebControls.DataControlCellType"/> enumeration values that represents the type of the cell to initialize. </param>
        /// <param name="rowIndex">The index of the row where the cell will be placed. </param>
        /// <param name="rowState">One of the <see cref="T:System.Web.UI.WebControls.DataControlRowState"/> enumeration values that describes the state of the row where the cell will be placed. </param>
        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            base.InitializeCell(cell, cellType, rowState, rowIndex);
            // Validators are attached only to data cells that are editable: insert rows when
            // InsertVisible is set, edit rows when the field is not ReadOnly.
            if ((cellType == DataControlCellType.DataCell)
                && (
                       (((rowState & DataControlRowState.Insert) == DataControlRowState.Insert)
                        && InsertVisible)
                       || (((rowState & DataControlRowState.Edit) == DataControlRowState.Edit)
                           && !ReadOnly)))
            {
                // The edit control must have its id before validators are wired up, because
                // ControlToValidate refers to that id.
                InitializeControl(cell);
                if (_validators != null)
                {
                    foreach (Validator validator in _validators)
                    {
                        // Each declared validator produces a fresh control per cell, so the same
                        // id is reused in every row inside its own naming container.
                        var val = validator.InitValidator();
                        // Assumes the first child of the cell is the edit control created by the
                        // base class.
                        val.ControlToValidate = cell.Controls[0].ID;
                        cell.Controls.Add(val);
                    }
                }
            }
        }

        /// <summary>
        /// Initialize the target control
        /// </summary>
        /// <param name="cell"></param>
        protected virtual void InitializeControl(DataControlFieldCell cell)
        {
            // Every row gets the same id; uniqueness on the page comes from each row being its own
            // naming container.
            cell.Controls[0].ID = ID;
        }

        /// <summary>
        /// Mono's base keeps the edit TextBox only when the cell holds exactly one control, so with
        /// validators or a calendar button beside it the TextBox is bound here.
        /// </summary>
        protected override void OnDataBindField(object sender, EventArgs e)
        {
            var cell = sender as DataControlFieldCell;
            var box = cell != null && cell.Controls.Count > 1 ? cell.Controls[0] as TextBox : null;
            if (box == null)
            {
                base.OnDataBindField(sender, e);
                return;
            }
            object value = GetValue(cell.NamingContainer);
            box.Text = ApplyFormatInEditMode ? FormatDataValue(value, false) : Convert.ToString(value);
        }

        #endregion

    }
}
