using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Utils.Collections
{
    /// <summary>
    ///  Como utilizar
    ///  
    ///  A propriedade usada na ordenação deve ser de um tipo que implemente IComparable.
    ///  
    ///     public class Sample
    ///     {
    ///         public string Name { get; set; }
    ///         public int Idade { get; set; }
    ///     }
    ///     
    ///  Depois basta chamar o método Sort informando a propriedade e a direção.
    ///  
    ///     //ordenar por nome
    ///     SortableList<Sample> listOrdenable = new SortableList<Sample>();
    ///     listOrdenable.Sort("Name", SortDirection.Descending);
    ///     
    ///  
    /// </summary>
    public class SortableList<T> : List<T>
    {
        public void Sort(string sortExpression, SortDirection sortDirection)
        {
            // GetProperty is case-sensitive. An unknown name gives null, and the sort then throws
            // on the first comparison.
            PropertyInfo prop = typeof(T).GetProperty(sortExpression);
            this.Sort((u1, u2) =>
            {
                // Values must be IComparable and mutually comparable. Null sorts before any value,
                // and strings compare culture-sensitively. List.Sort is unstable, so equal keys
                // may change order.
                int compareResult = Comparer.Default.Compare(prop.GetValue(u1, null), prop.GetValue(u2, null));
                // Comparing 3 with 5 gives -1 ascending and 1 descending.
                if (sortDirection == SortDirection.Ascending)
                    return compareResult;
                else
                    return compareResult * -1;
            }
            );
        }

    }
}
