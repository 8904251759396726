using System;
using System.Collections.Generic;

namespace Utils.Web.SchemaValidator
{
    /// <summary>
    /// Derived validators must keep a constructor taking the attribute dictionary, because
    /// CreateValidator calls it by reflection.
    /// </summary>
    public abstract class ValidatorBase
    {
        private Dictionary<string, string> _attributes;

        public ValidatorBase(Dictionary<string, string> attributes)
        {
            _attributes = attributes;
        }

        public string this[string key]
        {
            get
            {
                return _attributes[key];
            }
        }

        /// <summary>
        /// Executa a validação dos valores
        /// </summary>
        /// <param name="obj">o Valor</param>
        /// <returns>retorna verdadeiro caso o valor seja válido</returns>
        public virtual bool Validate(Object obj)
        {
            // True means there is nothing to check: a null value or one whose ToString is empty.
            if (obj == null)
                return true;
            
            if (String.IsNullOrEmpty(obj.ToString()))
                return true;
             
            return false;
        }
    }
}
