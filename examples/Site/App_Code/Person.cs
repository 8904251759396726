/*
 * Keeps the People.aspx rows in Application state and holds the color lookup. Rows creates two
 * seeded people on its first call and stores them under "People". Later calls return that same
 * list, so every request reads and changes one shared list. ColorItem.All is a fixed table of
 * three colors, and ColorId and ShirtColorId hold its Ids; Bob's 2 and 3 show as Blue and Green.
 */
using System;
using System.Collections.Generic;
using System.Web;

/// <summary>
/// The entity of People.aspx; the rows are kept in Application state.
/// </summary>
public class Person
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int? Age { get; set; }
    public DateTime Born { get; set; }
    public int ColorId { get; set; }
    public int ShirtColorId { get; set; }

    public static List<Person> Rows(HttpApplicationState application)
    {
        // The "as" cast gives null both when the key is missing and when it holds another type,
        // and either case reseeds the list.
        List<Person> rows = application["People"] as List<Person>;
        if (rows == null)
        {
            rows = new List<Person>
            {
                new Person { Id = 1, Name = "Bob", Age = 40, Born = new DateTime(1985, 3, 4), ColorId = 2, ShirtColorId = 3 },
                new Person { Id = 2, Name = "Ann", Age = 30, Born = new DateTime(1995, 6, 7), ColorId = 1, ShirtColorId = 2 }
            };
            application["People"] = rows;
        }
        return rows;
    }
}

/// <summary>
/// The lookup rows of the list fields.
/// </summary>
public class ColorItem
{
    public int Id { get; set; }
    public string Name { get; set; }

    public static readonly ColorItem[] All =
    {
        new ColorItem { Id = 1, Name = "Red" },
        new ColorItem { Id = 2, Name = "Blue" },
        new ColorItem { Id = 3, Name = "Green" }
    };
}
