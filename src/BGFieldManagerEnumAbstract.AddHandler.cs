using System;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract partial class BGFieldManagerEnumAbstract<T>
    {
        /// <summary>Enum add handler whose field creation a subclass sets (onCreate) after construction</summary>
        internal class AddHandlerEnumAbstract : EnumAddHandler
        {
            public AddHandlerEnumAbstract(Action<BGMetaEntity, string, Type> newField, Type type) : base(newField, type)
            {
            }

            /// <summary>Creates the field: table, field name, enum type</summary>
            protected Action<BGMetaEntity, string, Type> onCreate
            {
                set => newField = value;
            }
        }
    }
}
