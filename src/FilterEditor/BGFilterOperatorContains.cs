using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFilterOperatorContains : BGFilterOperatorWithSingleValueA
    {

        public override string Name => "contains";

        public override string Description => "Contains characters";

        public override bool Support(BGField field)
        {
            //if we want to see that every data type has unique filter operator we not allow null-fields here
            //but "contains" is well defined in both cases fieldis null and not null
            return true;
        }

        public override List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function)
        {
            // An empty search value matches every row and returns the input list itself, not a
            // copy.
            if (string.IsNullOrEmpty(value))
            {
                return entities;
            }

            return entities.FindAll(a =>
            {
                var fieldValue = GetEntityValue(function.Field, a);

                // A null or empty field text never matches a non-empty search value.
                if (string.IsNullOrEmpty(fieldValue))
                {
                    return false;
                }
                // Ordinal substring match that ignores case, e.g. "ABC" contains "bc".
                return fieldValue.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
            });
        }
    }
}
