/*
 * Serves as the view for EntityDatasource and turns data-bound control requests into events on
 * that owner. Select raises OnFill for the rows, may sort them in memory by reflection, and
 * reports a total for custom paging. Insert and update build a new entity by reflection and pass
 * it to OnInserted or OnUpdated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Linq.Expressions;

namespace Utils.Web.UI.WebControls
{
    public class EntityDataSourceView : DataSourceView
    {
        EntityDatasource _dataSource;

        void Sort(string sortExpression)
        {
            // The first space-separated token names a property of EntityType. A bare "Price" sorts
            // ascending, while "Price DESC" has a second token and sorts descending. The sorted
            // array then replaces DataSource.
            var prop = _dataSource.EntityType.GetProperty(sortExpression.Split(' ')[0]);
            if(sortExpression.Split(' ').Length == 1)
                _dataSource.DataSource = ((IEnumerable)_dataSource.DataSource).OfType<object>().OrderBy(o=>prop.GetValue(o, null)).ToArray();
            else
                _dataSource.DataSource = ((IEnumerable)_dataSource.DataSource).OfType<object>().OrderByDescending(o => prop.GetValue(o, null)).ToArray();
        }
        public EntityDataSourceView(IDataSource owner, string viewName)
            : base(owner, viewName)
        {
            _dataSource = owner as EntityDatasource;
        }
        protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
        {
            EntityFillEventArgs e = new EntityFillEventArgs(arguments.SortExpression, arguments.StartRowIndex);

            // OnFill handlers supply the rows through e.DataSource and the total through
            // e.TotalCount; both are read right after this call.
            _dataSource.OnFill(_dataSource, e);

            _dataSource.DataSource = e.DataSource;

            // The rows are sorted in memory only when custom sorting is off; otherwise they keep
            // the order the handler gave.
            if (!String.IsNullOrEmpty(arguments.SortExpression) && !_dataSource.AllowCustomSorting)
            {
                Sort(arguments.SortExpression);
            }

            if (_dataSource.AllowCustomPaging)
            {
                arguments.TotalRowCount = e.TotalCount;
            }

            // A DataTable, for example, is an IListSource rather than an IEnumerable, so its list
            // is returned instead; anything else yields null.
            var ret = _dataSource.DataSource as System.Collections.IEnumerable;
            if (ret == null && _dataSource.DataSource is System.ComponentModel.IListSource)
            {
                ret = (_dataSource.DataSource as System.ComponentModel.IListSource).GetList();
            }
            return ret;
        }
        protected override int ExecuteInsert(System.Collections.IDictionary values)
        {
            object entity = Activator.CreateInstance(_dataSource.EntityType);
            foreach (var prop in entity.GetType().GetProperties())
            {
                // Values are matched to properties by name, and a null value or a read-only
                // property is skipped.
                object oVal = values[prop.Name];
                if (oVal != null && prop.CanWrite)
                {
                    // Convert.ChangeType cannot target Nullable<T>. For an int? property, "42" is
                    // therefore converted to int 42 before it is set.
                    if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                        oVal = Convert.ChangeType(oVal, Nullable.GetUnderlyingType(prop.PropertyType));
                    else
                        oVal = Convert.ChangeType(oVal, prop.PropertyType);
                    prop.SetValue(entity, oVal, null);
                }
            }

            _dataSource.OnInserted(_dataSource, new EntityEventArgs(entity));
            // The entity is only passed to OnInserted, and one affected row is reported whatever
            // the handler does.
            return 1;
        }
        protected override int ExecuteUpdate(System.Collections.IDictionary keys, System.Collections.IDictionary values, System.Collections.IDictionary oldValues)
        {
            object entity = Activator.CreateInstance(_dataSource.EntityType);
            foreach (var prop in entity.GetType().GetProperties())
            {
                // A submitted value takes precedence; a key field absent from values is taken from
                // keys, and oldValues is not used.
                object oVal = values[prop.Name] ?? keys[prop.Name];
                if (oVal != null && prop.CanWrite)
                {
                    // As in ExecuteInsert, a Nullable<T> property takes the value converted to T.
                    oVal = Convert.ChangeType(oVal, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                    prop.SetValue(entity, oVal, null);
                }
            }
            _dataSource.OnUpdated(_dataSource, new EntityEventArgs(entity));
            return 1;
        }
        public override bool CanDelete
        {
            get
            {
                return false;
            }
        }
        public override bool CanInsert
        {
            get
            {
                return true;
            }
        }
        public override bool CanUpdate
        {
            get
            {
                return true;
            }
        }
        public override bool CanPage
        {
            get
            {
                // Paging and a total row count are offered only with custom paging, where the
                // handler supplies TotalCount.
                return _dataSource.AllowCustomPaging;
            }
        }
        public override bool CanRetrieveTotalRowCount
        {
            get
            {
                return _dataSource.AllowCustomPaging;
            }
        }
        public override bool CanSort
        {
            get
            {
                return true;
            }
        }
    }
}
