/*
 * Keeps entities whose value in the filtered field is null. It is offered only for fields whose
 * value type is a reference type or a Nullable<T>, the only ones that can hold null.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFilterOperatorIsNull : BGFilterOperatorA
    {
        public override string Name => "is null";

        public override bool Support(BGField field)
        {
            var valueType = field.ValueType;
            return valueType.IsClass ||
                   valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public override List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function)
        {
            return entities.FindAll(a => function.Field.GetValue(a.Index) == null);
        }
    }
}
