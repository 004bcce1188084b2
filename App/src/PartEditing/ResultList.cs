/*
 * A list type for AtlasManaged.Result objects that adds no members.
 */
using System.Collections.Generic;

namespace PartEditing
{
    public sealed class ResultList : List<AtlasManaged.Result>
    {
    }
}
