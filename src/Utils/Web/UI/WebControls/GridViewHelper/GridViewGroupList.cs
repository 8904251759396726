/*
 * Holds GridViewGroup objects in a list and adds a lookup by name through both the string indexer
 * and FindGroupByName.
 */
using System;
using System.Collections.Generic;

namespace Utils.Web.UI.WebControls.GridViewHelper
{
    /// <summary>
    /// 分组信息集合
    /// </summary>
    public class GridViewGroupList : List<GridViewGroup>
    {
        /// <summary>
        /// 获取指定名称的分组对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GridViewGroup this[string name]
        {
            get
            {
                return FindGroupByName(name);
            }
        }
        /// <summary>
        /// 获取指定名称的分组对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GridViewGroup FindGroupByName(string name)
        {
            // Both names are lower-cased, so "region" finds a group named "REGION". When names
            // repeat, the first match wins, and null means no group has that name.
            foreach (GridViewGroup group in this)
                if (group.Name.ToLower() == name.ToLower())
                    return group;
            return null;
        }
    }
}
