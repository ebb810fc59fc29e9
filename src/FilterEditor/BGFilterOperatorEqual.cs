using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFilterOperatorEqual : BGFilterOperatorWithSingleValueA
    {

        public override string Name => "equal";


        public override bool Support(BGField field)
        {
            //if we want to see that every data type has unique filter operator we not allow null-fields here
            //but "equal" is well defined in both cases fieldis null and not null
            return true;
        }

        public override List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function)
        {
            // Ordinal comparison that ignores case. Unlike contains, an empty value is not
            // skipped: a null value matches only null field text, and "" matches only "".
            return entities.FindAll(a => String.Equals(value, GetEntityValue(function.Field, a), StringComparison.OrdinalIgnoreCase));
        }
    }
}
