using System;
using System.Collections.Generic;
using System.Linq;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A column of a table. A concrete field keeps one value per row (see BGField&lt;T&gt;) and converts it to and from text,
    /// which is how values are saved, copied and cloned; settings of a field type go through ConfigToString/ConfigFromString.
    /// A field type has a (BGMetaEntity meta, BGId id, string name) constructor, used to create it by class name when loading.
    /// </summary>
    public abstract class BGField : BGMetaObject, BGIndexableI
    {
        /// <summary>Marks a field type for the editor: its name in the new-field window and its editor manager class</summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class FieldDescriptor : BGAttributeWithManager
        {
            public string Folder { get; set; }

            /// <summary>If set, the type is deprecated: why, and what to use instead</summary>
            public string DeprecatedNote { get; set; }
        }

        private readonly BGMetaEntity meta;
        private string defaultValue;
        private bool required;
        private bool userDefinedReadonly;

        protected BGField(BGMetaEntity meta, string name) : this(meta, BGId.NewId, name)
        {
        }

        protected BGField(BGMetaEntity meta, BGId id, string name) : base(id, name)
        {
            this.meta = meta ?? throw new BGException("Field [{0}] needs a table", name);
            meta.AddField(this);
        }

        /// <summary>All field types: those keeping plain values before the calculated ones (calc and coded)</summary>
        public static List<Type> FieldTypes
        {
            get
            {
                return BGUtil.GetAllSubTypes(typeof(BGField), type => type.IsPublic)
                    .OrderBy(type => typeof(BGFieldCalcI).IsAssignableFrom(type) || typeof(BGFieldCodedI).IsAssignableFrom(type)).ToList();
            }
        }

        public BGMetaEntity Meta
        {
            get { return meta; }
        }

        public BGId MetaId
        {
            get { return meta.Id; }
        }

        public override BGRepo Repo
        {
            get { return meta.Repo; }
        }

        public override string FullName
        {
            get { return meta.Name + "." + Name; }
        }

        public string DisplayName
        {
            get { return BGUtil.GetAttribute<FieldDescriptor>(GetType(), true)?.Name ?? GetType().Name; }
        }

        public int Index
        {
            get { return meta.IndexOf(this); }
        }

        public abstract Type ValueType { get; }

        /// <summary>Text (in the field's own format) that new rows get as their value</summary>
        public string DefaultValue
        {
            get { return defaultValue; }
            set { ChangeSetting(ref defaultValue, value); }
        }

        public bool Required
        {
            get { return required; }
            set { ChangeSetting(ref required, value); }
        }

        /// <summary>Whether the field computes its values itself, so they can not be set</summary>
        public virtual bool ReadOnly
        {
            get { return false; }
        }

        public bool UserDefinedReadonly
        {
            get { return userDefinedReadonly; }
            set { ChangeSetting(ref userDefinedReadonly, value); }
        }

        public bool ReadonlyFinal
        {
            get { return ReadOnly || userDefinedReadonly || meta.UserDefinedReadonly; }
        }

        public string CustomEditorTypeAsString { get; set; }

        public string CustomStringFormatterTypeAsString { get; set; }

        /// <summary>Whether the field has a string formatter for its values (BGUtil.ToString shows them through it)</summary>
        public virtual bool CustomStringFormatSupported
        {
            get { return BGUtil.GetStringFormatterType(this) != null; }
        }

        /// <summary>Whether the stored value is the value itself (false for fields that store a path, an id...)</summary>
        public virtual bool StoredValueIsTheSameAsValueType
        {
            get { return true; }
        }

        //================================ values
        public event EventHandler<BGEventArgsField> ValueChanged;

        public abstract object GetValue(int entityIndex);

        public object GetValue(BGId entityId)
        {
            var entity = meta.GetEntity(entityId);
            return entity == null ? null : GetValue(entity.Index);
        }

        public abstract void SetValue(int entityIndex, object value);

        public void SetValue(BGEntity entity, object value)
        {
            SetValue(entity.Index, value);
        }

        public abstract void ClearValue(int entityIndex);

        /// <summary>The value as text, in the form FromString reads back</summary>
        public abstract string ToString(int entityIndex);

        public abstract void FromString(int entityIndex, string value);

        public virtual byte[] ToBytes(int entityIndex)
        {
            return BGUtf8.ToBytes(ToString(entityIndex));
        }

        public virtual void FromBytes(int entityIndex, ArraySegment<byte> bytes)
        {
            FromString(entityIndex, BGUtf8.ToText(bytes));
        }

        public void CopyValue(BGField fromField, int fromEntityIndex, int toEntityIndex)
        {
            FromString(toEntityIndex, fromField.ToString(fromEntityIndex));
        }

        public void CopyValue(BGField fromField, BGId fromEntityId, int fromEntityIndex, BGId toEntityId)
        {
            var to = meta.GetEntity(toEntityId);
            if (to != null) CopyValue(fromField, fromEntityIndex, to.Index);
        }

        public void CopyValue(BGCopyCellRequest request)
        {
            CopyValue(request.FromField, request.FromEntityIndex, request.ToEntityIndex);
        }

        public bool AreStoredValuesEqual(BGField otherField, int entityIndex, int otherEntityIndex)
        {
            return string.Equals(ToString(entityIndex), otherField.ToString(otherEntityIndex));
        }

        public void FireValueChanged(BGEntity entity)
        {
            Repo.Events.FireDataChange(() =>
            {
                ValueChanged?.Invoke(this, new BGEventArgsField(entity, Id));
                meta.InvokeEntityUpdated(entity);
            });
        }

        protected void FireValueChanged(int entityIndex)
        {
            FireValueChanged(meta[entityIndex]);
        }

        //================================ rows (the table keeps its fields in step)
        /// <summary>A row was appended: store its value (the default)</summary>
        protected internal abstract void OnRowAdded();

        /// <summary>Rows were reordered or deleted: row i is now the old row order[i]</summary>
        protected internal abstract void OnRowsReordered(int[] order);

        /// <summary>Rows of a table were deleted: a field that refers to them drops the references (or its own rows)</summary>
        protected internal virtual void OnEntitiesDeleted(BGMetaEntity deletedFrom, List<BGEntity> deleted)
        {
        }

        //================================ settings
        /// <summary>The field type's settings as text, null if it has none</summary>
        public virtual string ConfigToString()
        {
            return null;
        }

        public virtual void ConfigFromString(string config)
        {
        }

        public byte[] ConfigToBytes()
        {
            return BGUtf8.ToBytes(ConfigToString());
        }

        public void ConfigFromBytes(ArraySegment<byte> config)
        {
            ConfigFromString(BGUtf8.ToText(config));
        }

        /// <summary>Creates a field of the given type (class name) with its settings: for loading and cloning</summary>
        public static BGField Create(BGMetaEntity meta, string typeName, BGId id, string name, string config, bool system = false, string addon = null,
            string defaultValue = null, bool required = false)
        {
            var type = BGUtil.GetType(typeName);
            BGException.ThrowIf(type == null || !typeof(BGField).IsAssignableFrom(type), "Can not create field [{0}]: unknown field type [{1}]", name, typeName);
            var field = BGUtil.Create<BGField>(type, true, meta, id, name);
            if (!string.IsNullOrEmpty(config)) field.ConfigFromString(config);
            field.System = system;
            field.Addon = addon;
            field.defaultValue = defaultValue;
            field.required = required;
            return field;
        }

        public static BGField Create(BGMetaEntity meta, string typeName, BGId id, string name, ArraySegment<byte> config, bool system = false, string addon = null,
            string defaultValue = null, bool required = false)
        {
            return Create(meta, typeName, id, name, BGUtf8.ToText(config), system, addon, defaultValue, required);
        }

        /// <summary>Copies this field (same id and settings) to another table; values go to the rows with the same ids</summary>
        public BGField CloneTo(BGMetaEntity targetMeta, bool copyValues = true)
        {
            var clone = Create(targetMeta, GetType().FullName, Id, Name, ConfigToString(), System, Addon, defaultValue, required);
            clone.Comment = Comment;
            clone.userDefinedReadonly = userDefinedReadonly;
            clone.CustomEditorTypeAsString = CustomEditorTypeAsString;
            clone.CustomStringFormatterTypeAsString = CustomStringFormatterTypeAsString;
            if (!copyValues) return clone;
            foreach (var entity in meta)
            {
                var target = targetMeta.GetEntity(entity.Id);
                if (target != null) clone.CopyValue(this, entity.Index, target.Index);
            }
            return clone;
        }

        protected override void CheckNewName(string newName)
        {
            meta.CheckFieldName(newName);
        }

        protected override void OnNameChanged(string oldName)
        {
            meta.RenameField(this, oldName);
        }

        protected override void OnDelete()
        {
            meta.RemoveField(this);
        }
    }
}
