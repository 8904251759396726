/*
 * Holds statements in order and joins their texts into one script separated by StatmentSeparetor
 * on its own padded line, or returns them as an array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace Utils.Data.SqlDom
{
    public class SqlStatmentCollection:CollectionBase
    {
        public int Add(SqlStatment statment)
        {
            return List.Add(statment);
        }

        public void Remove(SqlStatment statment)
        {
            List.Remove(statment);
        }

        public bool Contains(SqlStatment statment)
        {
            return List.Contains(statment);
        }

        public SqlStatment this[int index]
        {
            get { return InnerList[index] as SqlStatment; }
        }
        public string [] ToStringArray()
        {
            string[] strs = new string[this.Count];
            for(int i=0;i<this.Count;i++)
            {
                strs[i] = this[i].ToString();
            }
            return strs;
            
        }
        public String StatmentSeparetor { get; set; }
        /// <summary>
        /// this[0] is read without a check, so an empty collection throws; with separator ";" two
        /// statements give "A\n\r ; \n\rB", and a null separator leaves only the line breaks and
        /// two spaces.
        /// </summary>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.Append(this[0].ToString());
            for (int i = 1; i < Count; i++)
            {
                str.Append("\n\r "+ StatmentSeparetor + " " + "\n\r");
                str.Append(this[i].ToString());
            }
            return str.ToString();
        }
    }
}
