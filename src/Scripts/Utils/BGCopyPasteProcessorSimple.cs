/*
 * Handles plain value fields. A field is supported if it implements one of the listed types, or if
 * its exact runtime type is on the second list. Unlike the default processor, Paste accepts any
 * other supported field with the same value type. System fields are refused, except the
 * entity-name field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorSimple : BGCopyPasteProcessorDefault
    {
        //list your inheritors here
        private static readonly List<Type> Inheritors = new List<Type>
        {
            typeof(BGStructI),
            typeof(BGStructNullableI),
            typeof(BGFieldStringAContract),
            typeof(BGFieldListStringContract),
            typeof(BGListI)
        };

        //...and not inheritors here
        private static readonly List<Type> NotInheritors = new List<Type>
        {
            typeof(BGFieldArrayByte)
        };
        
        public override bool IsSupported(BGField field)
        {
            return IsSupportedInternal(field);
        }

        public override void Paste(BGField toField, BGEntity entity)
        {
            // Value types must be identical; for example, a field holding an int cannot paste into
            // a field holding a string.
            if (fromField.ValueType != toField.ValueType) ThrowIncompatible(toField);

            //check if regular value can be pasted
            if (!IsSupportedInternal(toField)) ThrowIncompatible(toField);

            //we cannot replace ids by default
            if (toField.System && !(toField is BGFieldEntityNameContract)) throw new Exception("Paste error - cannot update System key");

            PasteInternal(toField, entity);
        }

        private static bool IsSupportedInternal(BGField field)
        {
            // Inheritors match through IsInstanceOfType, so implementers and subclasses count.
            // NotInheritors match only the exact runtime type, so a subclass of a listed type is
            // not covered by that list.
            return NotInheritors.Contains(field.GetType()) || Inheritors.Any(c => c.IsInstanceOfType(field));
        }
    }
}
