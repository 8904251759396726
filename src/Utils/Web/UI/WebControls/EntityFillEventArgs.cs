/*
 * Passes the sort expression and start row to an OnFill handler and brings back its rows in
 * DataSource and a total in TotalCount; these start as null and zero.
 */
using System;

namespace Utils.Web.UI.WebControls
{
    public class EntityFillEventArgs : EventArgs
    {
        public EntityFillEventArgs(string SortExpression, int StartIndex)
        {
            DataSource = null;
            this.SortExpression = SortExpression;
            this.StartIndex = StartIndex;
            TotalCount = 0;
        }
        public int StartIndex { get; private set; }
        public int TotalCount { get; set; }
        public string SortExpression { get; private set; }
        public Object DataSource { get; set; }
    }
}
