/*
 * Marks a class, at most once and inherited by subclasses, with whether it is an Item or a
 * Collection and with a related business object type; both are fixed by the constructor and
 * exposed read-only.
 */
using System;

namespace Utils.Data
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class DataEntityAttribute: Attribute
    {
        
        public DataEntityAttribute(DataEntityObjectType objectType, Type BusinessObjectType)
        {
            _type = objectType;
            _businessObjectType = BusinessObjectType;
        }

        private DataEntityObjectType _type;
        public DataEntityObjectType Type
        {
            get { return _type; }
        }


        private Type _businessObjectType;
        public Type BusinessObjectType
        {
            get { return _businessObjectType; }

        }
    }
}
