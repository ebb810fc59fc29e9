/*
 * Stores a table, a row, a field path and an optional function as serialized id strings, and
 * resolves them against the repository each time a value is needed, so nothing parsed is kept
 * between calls. Meta parses the table id. Entity looks the row up in that table. GetFieldPath
 * parses the path against that table. ValueToBind, FieldType, SourceError and ReverseBind all
 * start from these three. A nonzero function code passes the value through a newly created
 * function instance and also rules out reverse binding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Binding of a cell: the value of a field (reached through single relations) of a row</summary>
    [Serializable]
    public partial class BGDBField : BGDBA
    {
        [SerializeField] private string metaId;
        [SerializeField] private string fieldId;
        [SerializeField] private string entityId;
        [SerializeField] private string functionClass;
        /// <summary>
        /// Zero means no function. AssignFunction sets it to 1 when a function is given, and
        /// Function ignores functionClass while it stays zero.
        /// </summary>
        [SerializeField] private int functionCode;

        public string MetaIdString
        {
            get { return metaId; }
            set { metaId = value; }
        }

        /// <summary>The field path as ids (see FieldPath.PathAsIds)</summary>
        public string FieldIdString
        {
            get { return fieldId; }
            set { fieldId = value; }
        }

        public string EntityIdString
        {
            get { return entityId; }
            set { entityId = value; }
        }

        /// <summary>Class of the function applied to the value</summary>
        public string FunctionClass
        {
            get { return functionClass; }
            set { functionClass = value; }
        }

        /// <summary>0: no function is applied</summary>
        public int FunctionCode
        {
            get { return functionCode; }
            set { functionCode = value; }
        }

        public BGMetaEntity Meta
        {
            // An empty or unparsable id gives null instead of an exception, so Entity and
            // GetFieldPath can simply test for null.
            get { return BGId.TryParse(metaId, out var id) ? BGRepo.I.GetMeta(id) : null; }
        }

        public BGEntity Entity
        {
            get
            {
                var meta = Meta;
                // The row is looked up in the table named by metaId; with no table, the row id is
                // not parsed at all.
                return meta != null && BGId.TryParse(entityId, out var id) ? meta.GetEntity(id) : null;
            }
        }

        /// <summary>What the value is taken from</summary>
        public SourceProvider BindSourceProvider
        {
            get { return new SourceProvider(GetFieldPath()); }
        }

        private BGFBFuntion Function
        {
            get
            {
                // A new function instance is created on each read, so state held by a function
                // does not carry over between reads.
                if (functionCode == 0) return null;
                var type = BGUtil.GetType(functionClass);
                return type == null ? null : BGUtil.Create<BGFBFuntion>(type);
            }
        }

        /// <summary>Type of the target member</summary>
        public Type TargetType
        {
            get { return TargetMemberType; }
        }

        /// <summary>Type of the value to bind</summary>
        public Type FieldType
        {
            get
            {
                var function = Function;
                // With a function, the bound type is the function's return type rather than the
                // type of the field.
                if (function != null) return function.ReturnType;
                return GetFieldPath()?.GetValueType(Meta);
            }
        }

        public override object ValueToBind
        {
            get
            {
                // The path and the row are used without checks here, so this relies on SourceError
                // having returned null.
                var value = GetFieldPath().GetValue(Entity);
                var function = Function;
                return function == null ? value : function.Invoke(value);
            }
        }

        protected override string SourceError
        {
            get
            {
                if (Meta == null) return "Table is not set";
                var path = GetFieldPath();
                // A path without a target field is still accepted when it uses a special value.
                if (path == null || path.TargetField == null && !path.UseSpecial) return "Field is not set";
                var entity = Entity;
                if (entity == null) return "Entity is not set";
                // The row reached from the bound row through the path's relations must exist, not
                // only the bound row itself.
                if (path.GetTargetEntity(entity) == null) return "Related entity of " + path.PathAsNames + " is not set";
                // Without a function the checks stop here, so a leftover functionClass is ignored
                // while the code is zero.
                if (functionCode == 0) return null;
                var function = Function;
                if (function == null) return "Function " + functionClass + " is not found";
                // This check only runs when the path ends in a real field; a special target skips
                // it.
                if (path.TargetField != null && !function.Supports(path.TargetField)) return "Function " + function.Name + " does not support " + path.PathAsNames;
                return null;
            }
        }

        /// <summary>Whether the target's value can be written back to the field</summary>
        internal bool SupportReverseBinding
        {
            get
            {
                var path = GetFieldPath();
                // Reverse binding needs a target field that is not read-only and no function
                // applied.
                return path != null && path.TargetField != null && !path.TargetField.ReadOnly && functionCode == 0;
            }
        }

        internal FieldPath GetFieldPath()
        {
            var meta = Meta;
            // The path is parsed against the current table, so changing MetaIdString changes how
            // the same fieldId is read.
            return meta == null ? null : FieldPath.Parse(meta, fieldId);
        }

        public void AssignFunction(BGFBFuntion function)
        {
            functionClass = function?.GetType().FullName;
            // Passing null clears both the class and the code, which turns the function off.
            functionCode = function == null ? 0 : 1;
        }

        /// <summary>Calls the action each time a row on the field path changes</summary>
        public void AddFieldsListeners(Action action)
        {
            var path = GetFieldPath();
            var entity = Entity;
            // Without a path or a row there is nothing to listen to, so no listener is added.
            if (path == null || entity == null) return;
            foreach (var row in path.GetEntitiesOnPath(entity))
            {
                // Each row on the path gets its own listener, so a change to an intermediate
                // related row also fires the action.
                row.Meta.AddEntityUpdatedListener(row.Id, (sender, args) => action());
            }
        }

        /// <summary>Writes the target's value to the field of the (related) row</summary>
        internal void ReverseBind()
        {
            var path = GetFieldPath();
            // The value is written to the row at the end of the path, which may be a related row
            // rather than the bound one.
            var target = path.GetTargetEntity(Entity);
            BGException.ThrowIf(target == null, "Related entity of {0} is not set", path.PathAsNames);
            // The target's value is converted to the field's value type before it is stored.
            path.TargetField.SetValue(target, BGMemberAccess.Convert(GetTargetValue(), path.TargetField.ValueType));
        }
    }
}
