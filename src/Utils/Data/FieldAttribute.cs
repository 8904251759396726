/*
 * Marks a property or field with the database column name it maps to; the constructor sets the
 * name once and FieldName only reads it.
 */
namespace Utils.Data
{
    using System;
    using Utils.Data;

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, 
        Inherited=true, AllowMultiple=false)]
    public sealed class FieldAttribute : Attribute
    {
        private string _strFieldName;

        // This is a positional argument
        public FieldAttribute(string FieldName)
        {
            _strFieldName = FieldName;            
        }

        public string FieldName
        {
            get { return _strFieldName; }
        }
    }
}
