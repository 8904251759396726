/*
 * A named list of ForeignEntity items that adds no members to List<ForeignEntity>.
 */
using System.Collections.Generic;

namespace Utils.Data
{
    public class ForeignEntityCollection: List<ForeignEntity>
    {
    }
}
