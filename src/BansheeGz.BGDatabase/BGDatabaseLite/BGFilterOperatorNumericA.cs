/*
 * Base for filter operators that compare a numeric field with the single text value the user
 * entered. The value is parsed by the parser registered for the field's type, with Nullable<T>
 * unwrapped, and each entity's field value is compared with it. The subclass's Compare turns the
 * sign of that comparison into a keep or drop decision. GetError reports an unsupported type or an
 * unparsable value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BansheeGz.BGDatabase.Editor
{
  public abstract class BGFilterOperatorNumericA : BGFilterOperatorWithSingleValueA
  {
    /// <summary>
    /// Maps each supported numeric type to a parser, and its keys also decide which fields Support
    /// accepts. The Parse methods use the current culture's number format and throw on invalid,
    /// overflowing or null text.
    /// </summary>
    private static readonly Dictionary<Type, Func<string, object>> parsers = new Dictionary<Type, Func<string, object>>()
    {
      {
        typeof (int),
        (Func<string, object>) (param0 => (object) int.Parse(param0))
      },
      {
        typeof (double),
        (Func<string, object>) (param0 => (object) double.Parse(param0))
      },
      {
        typeof (short),
        (Func<string, object>) (param0 => (object) short.Parse(param0))
      },
      {
        typeof (Decimal),
        (Func<string, object>) (param0 => (object) Decimal.Parse(param0))
      },
      {
        typeof (sbyte),
        (Func<string, object>) (param0 => (object) sbyte.Parse(param0))
      },
      {
        typeof (long),
        (Func<string, object>) (param0 => (object) long.Parse(param0))
      },
      {
        typeof (byte),
        (Func<string, object>) (param0 => (object) byte.Parse(param0))
      },
      {
        typeof (ulong),
        (Func<string, object>) (param0 => (object) ulong.Parse(param0))
      },
      {
        typeof (ushort),
        (Func<string, object>) (param0 => (object) ushort.Parse(param0))
      },
      {
        typeof (uint),
        (Func<string, object>) (param0 => (object) uint.Parse(param0))
      },
      {
        typeof (float),
        (Func<string, object>) (param0 => (object) float.Parse(param0))
      }
    };

    /// <summary>
    /// Receives the sign of the field value compared with the entered value: negative, zero or
    /// positive.
    /// </summary>
    protected abstract bool Compare(int compareResult);

    public override bool Support(BGField field) => BGFilterOperatorNumericA.parsers.ContainsKey(BGFilterOperatorNumericA.GetUnderlyingType(field));

    public override string GetError(BGFilterFunction function)
    {
      Type key = BGFilterOperatorNumericA.GetUnderlyingType(function.Field);
      if (!BGFilterOperatorNumericA.parsers.ContainsKey(key))
        return va.apa.nw() + key.FullName + va.apa.CS();
      // Returns null only when the value parses, for example "12" for an int field; "abc", or
      // "300" for a byte field, makes the parser throw and yields the error text.
      try
      {
        BGFilterOperatorNumericA.parsers[key](this.value);
        return (string) null;
      }
      catch
      {
        return va.apa.nX() + this.value;
      }
    }

    /// <summary>
    /// Unwraps Nullable&lt;T&gt;, so an int? field is treated as int.
    /// </summary>
    private static Type GetUnderlyingType(BGField field)
    {
      Type valueType = field.ValueType;
      if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof (Nullable<>))
        valueType = valueType.GetGenericArguments()[0];
      return valueType;
    }

    public override List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function)
    {
      BGField field = function.Field;
      Type key = field.ValueType;
      bool isNullable = false;
      int num = -1;
      // For nullable fields only int, float, long and double get a comparison branch, and num
      // records which one.
      if (key.IsGenericType && key.GetGenericTypeDefinition() == typeof (Nullable<>))
      {
        key = key.GetGenericArguments()[0];
        isNullable = true;
        if (typeof (int) == key)
          num = 0;
        else if (typeof (float) == key)
          num = 1;
        else if (typeof (long) == key)
          num = 2;
        else if (typeof (double) == key)
          num = 3;
      }
      // Any other nullable numeric type, for example short?, leaves the list unfiltered.
      if (isNullable && num == -1)
        return entities;
      // Nothing catches this parse, so a value that GetError would reject throws here.
      object parsed = BGFilterOperatorNumericA.parsers[key](this.value);
      if (isNullable)
      {
        return entities.FindAll((Predicate<BGEntity>) (entity =>
        {
          object fieldValue = field.GetValue(entity.Id);
          // An entity with a null value is excluded whatever the operator.
          if (fieldValue == null)
            return false;
          int compareResult = -1;
          switch (num)
          {
            case 0:
              compareResult = Comparer<int>.Default.Compare((int) fieldValue, (int) parsed);
              break;
            case 1:
              compareResult = Comparer<float>.Default.Compare((float) fieldValue, (float) parsed);
              break;
            case 2:
              compareResult = Comparer<long>.Default.Compare((long) fieldValue, (long) parsed);
              break;
            case 3:
              compareResult = Comparer<double>.Default.Compare((double) fieldValue, (double) parsed);
              break;
          }
          return this.Compare(compareResult);
        }));
      }
      // Non-nullable values are boxed in their own type and compared through IComparable with the
      // parsed object of the same type. For MoreThan, a value of 5 against "3" gives a positive
      // result and the entity is kept.
      return entities.FindAll((Predicate<BGEntity>) (entity => this.Compare(((IComparable) field.GetValue(entity.Id)).CompareTo(parsed))));
    }
  }
}
