/*
 * Checks one field row by row: GetValidator picks the validator class from the field's type, and
 * Validate reports each row whose required field is empty. The message goes to every log the
 * provider returns, and the provider is called only when there is an error to add.
 */
using System;
using System.Collections;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Validates the values of one field, row by row: a required field must have a value</summary>
    public class BGFieldValidator
    {
        private const string RequiredFieldIsEmpty = "Field {0} is required, but it has no value (row {1}, {2})";

        private BGField validatedField;

        protected virtual BGField @field
        {
            get { return validatedField; }
            set { validatedField = value; }
        }

        /// <summary>The validator for this kind of field</summary>
        public static BGFieldValidator GetValidator(BGField field)
        {
            // Only a field that is both a Unity asset field and has an asset loader gets
            // BGFieldValidatorAsset; every other field gets this base class.
            var validator = field is BGFieldUnityAssetI && field is BGAssetLoaderA.WithLoaderI ? new BGFieldValidatorAsset() : new BGFieldValidator();
            validator.@field = field;
            return validator;
        }

        public virtual void Validate(BGEntity entity, Func<BGValidationLog[]> logsProvider)
        {
            // Because of short-circuit evaluation, a field that is not required returns before its
            // value is read.
            if (!@field.Required || !IsEmpty(@field.GetValue(entity.Index))) return;
            BGValidator.Add(logsProvider(), RequiredFieldIsEmpty, @field.FullName, entity.Index, entity.FullName);
        }

        /// <summary>
        /// Counted as empty: null, a zero-length string, or a collection with no items; 0, false
        /// and " " all count as values.
        /// </summary>
        private static bool IsEmpty(object value)
        {
            switch (value)
            {
                case null:
                    return true;
                case string text:
                    return text.Length == 0;
                case ICollection collection:
                    return collection.Count == 0;
                default:
                    return false;
            }
        }
    }
}
