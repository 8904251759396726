/*
 * Holds a WHERE condition as an ordered list of mixed items: conditions, AND/OR markers, nested
 * collections, IN/NOT IN text fragments and sub-query SELECT statements. ToString concatenates
 * each item's text inside "( ... )", preceded by " WHERE " when UseWhereWord is set, and adds no
 * separators of its own. GetParamns walks the same list, adding parameters for non-inline
 * conditions and recursing into nested collections and sub-queries. The inline flag is copied onto
 * items when they are added.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data.Common;

namespace Utils.Data.SqlDom
{
    public class SqlWhereCollection : CollectionBase
    {
        private bool _userWhereWord;
        public bool UseWhereWord
        {
            get { return _userWhereWord; }
            set { _userWhereWord = value; }
        }

        private bool _useInlineValues;
        public bool UseInlineValues
        {
            get { return _useInlineValues; } 
            set { _useInlineValues = value; }
        }

        /// <summary>
        /// Copies the collection's UseInlineValues onto the clause; a later change to the
        /// collection's flag does not reach clauses already added.
        /// </summary>
        public int Add(SqlWhereClause Item)
        {
            Item.UseInlineValues = UseInlineValues;
            return List.Add(Item);
        }

        public int Add(string ColumnName, SqlCondition Condition, object Value)
        {
            SqlWhereClause clause = new SqlWhereClause(ColumnName, Condition, Value);
            clause.UseInlineValues = _useInlineValues;
            return List.Add(clause);
        }

        public int Add(SqlColumn Column,SqlCondition condition,object Value)
        {
            SqlWhereClause clause = new SqlWhereClause(Column, condition, Value);
            clause.UseInlineValues = _useInlineValues;
            return List.Add(clause);
        }

        public int Add(string ColumnName, object Value)
        {
            SqlWhereClause clause = new SqlWhereClause(ColumnName, Value);
            clause.UseInlineValues = _useInlineValues;
            return List.Add(clause);
        }

        public int Add(SqlColumn Column, object Value)
        {
            SqlWhereClause clause = new SqlWhereClause(Column, Value);
            clause.UseInlineValues = _useInlineValues;
            return List.Add(clause);
        }

        /// <summary>
        /// Conditions are not joined automatically: Add(a), And(), Add(b) renders " WHERE ( a AND b
        /// )" for clauses rendering as a and b, and leaving out And or Or runs the conditions
        /// together.
        /// </summary>
        public int And()
        {
            return List.Add(new SqlAnd());
        }

        public int Or()
        {
            return List.Add(new SqlOr());
        }

        #region SQL Sub Query

        /// <summary>
        /// The nested collection takes the inline flag but keeps its own UseWhereWord, false by
        /// default, so it renders as a bracketed group "( ... )".
        /// </summary>
        public int Add(SqlWhereCollection item)
        {
            item.UseInlineValues = _useInlineValues;
            return List.Add(item);
        }

        /// <summary>
        /// Adds three items, the " IN (" text, the statement and ")", and returns the statement's
        /// index; the fragment attaches to whatever item precedes it. The string items add no
        /// parameters in GetParamns, while the statement's own WHERE parameters are added.
        /// </summary>
        public int In(SelectSqlStatment item)
        {
            List.Add(" IN (");
            int i = List.Add(item);
            List.Add(")");
            return i;
        }

        public int NotIn(SelectSqlStatment item)
        {
            List.Add(" NOT IN (");
            int i = List.Add(item);
            List.Add(")");
            return i;
        }
        #endregion

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            if (UseWhereWord)
            {
                str.Append(" WHERE ");
            }
            str.Append("( ");
            foreach (object item in this)
            {
                str.Append(item.ToString());
            }
            str.Append(" )");

          

            return str.ToString();
        }

        internal void GetParamns(DbCommand command)
        {
            // Each clause answers for its own inline setting, so nested collections and
            // sub-queries still add their parameters when this collection writes inline values.
            foreach (object item in this)
            {
                if (item is SqlWhereClause)
                {
                    SqlWhereClause clause = item as SqlWhereClause;
                    if (!clause.UseInlineValues)
                    {
                        DbParameter param = command.CreateParameter();
                        string key = clause.Entry.Key.ToString();
                        
                        // If "K" is already on the command, "K0", "K1" and so on are tried until
                        // one is free, and the chosen key is written back to the clause's Entry.
                        if (command.Parameters.Contains(key))
                        {
                            int x = 0;
                            while (command.Parameters.Contains(key + x.ToString()))
                                x += 1;
                            key = key + x.ToString();
                        }
                        clause.Entry = new DictionaryEntry(key, clause.Entry.Value);
                        param.ParameterName =key ;

                        param.Value = clause.Entry.Value;
                        command.Parameters.Add(param);
                    }
                }
                else if (item is SqlWhereCollection)
                {
                    SqlWhereCollection colllection = item as SqlWhereCollection;
                    colllection.GetParamns(command);
                }
                else if (item is SelectSqlStatment)
                {
                    SelectSqlStatment sql = item as SelectSqlStatment;
                    sql.GetParams(command);
                }
            }
        }

        /// <summary>
        /// Boxed into the list as markers that only supply " AND " or " OR " text; GetParamns skips
        /// them.
        /// </summary>
        private struct SqlAnd
        {
            public override string ToString()
            {
                return " AND ";
            }

           
        }

        private struct SqlOr
        {
            public override string ToString()
            {
                return " OR ";
            }
        }
    }
}
