/*
 * Attaches an ordered list of strings to a field, kept in the order given to the constructor, for
 * Enums to read back by position.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ToStringAttribute : Attribute
    {
        List<string> _lst = new List<string>();

        public List<string> StringsList
        {
            get { return _lst; }
        }
        
        public ToStringAttribute(params string[] Text)
        {
            _lst.AddRange( Text);
        } 
    }
}
