using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// How to convert a field to string: use BGEntity.Field(String name).ToString(int index) - so you'll be 
    /// sure everything is converted the same way
    /// </summary>
    public abstract class BGFilterOperatorA : BGConfigurableI
    {
        /// <summary>
        /// Filled on first access and kept in this static field from then on.
        /// </summary>
        private static List<BGFilterOperatorA> operators;

        /// <summary>
        /// all available operators
        /// </summary>
        private static  List<BGFilterOperatorA> Operators
        {
            get
            {
                if (operators != null)
                {
                    return operators;
                }
                operators = new List<BGFilterOperatorA>();
                // Each subtype is created once as a shared instance. Types that fail to construct
                // are logged and skipped.
                foreach (var type in BGUtil.GetAllSubTypes(typeof(BGFilterOperatorA)))
                {
                    BGFilterOperatorA op;
                    try
                    {
                        op = Create(type);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Can't create filter operator instance for type: " + type.FullName);
                        Debug.LogException(e);
                        continue;
                    }

                    // Equals compares only Name, so for two types with the same name only the
                    // first one found is kept.
                    if (operators.Contains(op))
                    {
                        Debug.Log("Duplicate filter operator name: " + op.Name + ". Please report this bug to : support@vendor.example");
                        continue;
                    }

                    operators.Add(op);
                }

                return operators;
            }
        }

        /// <summary>
        /// all operators that support particular field
        /// </summary>
        public static List<BGFilterOperatorA> GetOperators(BGField field)
        {
            // Returns the cached instances themselves, not new ones, so config set on a returned
            // operator stays on that shared instance.
            return Operators.FindAll(a => a.Support(field));
        }

        public static string GetEntityValue(BGField field, BGEntity entity)
        {
            // Fields implementing BGCustomSearchValueProviderI give their own search text. All
            // other fields use ToString(index), so text operators compare the same representation.
            return field is BGCustomSearchValueProviderI fieldSupportsSearchVariants
                ? fieldSupportsSearchVariants.GetSearchValue(entity.Index)
                : field.ToString(entity.Index);
        }

        public static BGFilterOperatorA Create(Type operatorType)
        {
            return BGUtil.Create<BGFilterOperatorA>(operatorType);
        }

        #region public

        /// <summary>
        /// In case you want to show some help for end user: this is a tooltip
        /// </summary>
        public virtual string Description => null;

        /// <summary>
        /// this is operator name shown in dropdown menu
        /// </summary>
        public abstract string Name {get;}

        /// <summary>
        /// can this operator handle this field
        /// </summary>
        public abstract bool Support(BGField field);

        /// <summary>
        /// do filtering
        /// </summary>
        public abstract List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function);

        /// <summary>
        /// render searchbox, etc. secondary fields. For example, if our filter is "less 1000"
        /// we need a text field to type "1000" to to do rendering. Do 
        /// EditorGUILayout.IntField(null, value)
        /// </summary>
        public virtual void Gui(BGFilterFunction filterFunction)
        {

        }

        /// <summary>
        /// in some cases user can type incorrect data. This returns a message that will be
        /// shown to user as a hint. Otherwise null
        /// </summary>
        public virtual string GetError(BGFilterFunction function)
        {
            return null;
        }

        /// <summary>
        /// if operator has secondary fields then user configuration should be stored. For
        /// example, if operator is Less than 100 then we need to store "100" value. We
        /// want this to be string
        /// </summary>
        public virtual string ConfigToString()
        {
            return null;
        }

        public virtual void ConfigFromString(string config)
        {
        }

        /// <summary>
        /// standardart application for abstract class: operators are equalent, if they have the
        /// same name
        /// </summary>
        public override bool Equals(object obj)
        {
            // Operators count as equal when their names match, whatever their config or concrete
            // type.
            var other = obj as BGFilterOperatorA;
            return other != null && string.Equals(Name, other.Name);
        }

        /// <summary>
        /// if Object.Equals returns true, then hashcodes should be equal
        /// </summary>
        public override int GetHashCode()
        {
            // Name must not be null here, or GetHashCode throws.
            return Name.GetHashCode();
        }

        /// <summary>
        /// returns user friendly representation of this instance: Name + some config
        /// </summary>
        public virtual string ToString(BGFilterFunction function)
        {
            return Name;
        }

        #endregion//public
    }
}
