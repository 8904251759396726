/*
 * Holds GridViewSummary objects in a list and adds a lookup by column name through both the string
 * indexer and FindSummaryByColumn.
 */
using System;
using System.Collections.Generic;

namespace Utils.Web.UI.WebControls.GridViewHelper
{
    /// <summary>
    /// 统计的集合
    /// </summary>
    public class GridViewSummaryList : List<GridViewSummary>
    {
        /// <summary>
        /// 获取列统计对象
        /// </summary>
        /// <param name="name">列名称</param>
        /// <returns></returns>
        public GridViewSummary this[string name]
        {
            get
            {
                return FindSummaryByColumn(name);
            }
        }
        /// <summary>
        /// 根据列名称，获取列统计对象
        /// </summary>
        /// <param name="columnName">列名称</param>
        /// <returns></returns>
        public GridViewSummary FindSummaryByColumn(string columnName)
        {
            // Both column names are lower-cased, so "amount" finds a summary on "Amount". When
            // columns repeat, the first match wins, and null means no summary covers that column.
            foreach (GridViewSummary summary in this)
                if (summary.Column.ToLower() == columnName.ToLower())
                    return summary;
            return null;
        }
    }
}
