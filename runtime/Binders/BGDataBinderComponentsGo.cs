/*
 * Takes one value from a cell, a template or a graph, chosen by the source type, and writes it
 * into a named field or property of every component of a configured class found in the scene. The
 * class and the member are looked up by name on each access. The error check requires both to
 * resolve before it asks the chosen source for its own error. All three sources are serialized
 * side by side, so switching the source type keeps the settings of the others.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Binds one value (a cell, a template or a graph result) to a member of every component of a class in the scene</summary>
    public class BGDataBinderComponentsGo : BGDataBinderGoA
    {
        public enum DataBinderComponentsSourceType
        {
            Entity,
            Template,
            Graph
        }

        [SerializeField] private string targetComponentClassName;
        [SerializeField] private string targetFieldName;
        [SerializeField] private string includeTag;
        [SerializeField] private string excludeTag;
        [SerializeField] private DataBinderComponentsSourceType sourceType;
        [SerializeField] private bool liveUpdate;
        /// <summary>
        /// Created inline, so the wrapper properties below can use each source without null checks,
        /// whichever source is selected.
        /// </summary>
        [SerializeField] private BGDBField fieldSource = new BGDBField();
        [SerializeField] private BGDBTemplate templateSource = new BGDBTemplate();
        [SerializeField] private BGDBGraph graphSource = new BGDBGraph();

        public string TargetComponentClassName
        {
            get { return targetComponentClassName; }
            set { targetComponentClassName = value; }
        }

        public Type TargetComponentType
        {
            get
            {
                var type = BGUtil.GetType(targetComponentClassName);
                // A name that does not resolve, or that resolves to a type that is not a
                // Component, gives null, which FindError reports as not found.
                return type != null && typeof(Component).IsAssignableFrom(type) ? type : null;
            }
        }

        public string TargetFieldName
        {
            get { return targetFieldName; }
            set { targetFieldName = value; }
        }

        /// <summary>The target field or property of the component class</summary>
        public MemberInfo TargetField
        {
            get
            {
                var type = TargetComponentType;
                if (type == null || string.IsNullOrEmpty(targetFieldName)) return null;
                // Two lookups with different flags are made, and the first one that finds a member
                // wins.
                return BGMemberAccess.Find(type, targetFieldName, false, true) ?? BGMemberAccess.Find(type, targetFieldName, true, true);
            }
        }

        /// <summary>Tag the GameObjects must have (kept for the inspector: the stand-in GameObject has no tags)</summary>
        public string IncludeTag
        {
            get { return includeTag; }
            set { includeTag = value; }
        }

        /// <summary>Tag the GameObjects must not have (kept for the inspector: the stand-in GameObject has no tags)</summary>
        public string ExcludeTag
        {
            get { return excludeTag; }
            set { excludeTag = value; }
        }

        public DataBinderComponentsSourceType SourceType
        {
            get { return sourceType; }
            set { sourceType = value; }
        }

        public bool LiveUpdate
        {
            get { return liveUpdate; }
            set { liveUpdate = value; }
        }

        public BGMetaEntity Meta
        {
            get { return fieldSource.Meta; }
            // Stored as an id string; assigning null clears the table.
            set { fieldSource.MetaIdString = value?.Id.ToString(); }
        }

        public BGEntity Entity
        {
            get { return fieldSource.Entity; }
            set { fieldSource.EntityIdString = value?.Id.ToString(); }
        }

        public BGField Field
        {
            // Read through the parsed path, so this gives the field at the end of the path, while
            // the setter stores a single field id.
            get { return FieldPath?.TargetField; }
            set { fieldSource.FieldIdString = value?.Id.ToString(); }
        }

        public string FieldIdString
        {
            get { return fieldSource.FieldIdString; }
            set { fieldSource.FieldIdString = value; }
        }

        public string EntityIdString
        {
            get { return fieldSource.EntityIdString; }
        }

        public BGDBField.FieldPath FieldPath
        {
            get { return fieldSource.GetFieldPath(); }
        }

        public string Template
        {
            get { return templateSource.Template; }
            set { templateSource.Template = value; }
        }

        /// <summary>The graph (a new one if there is none yet)</summary>
        public BGCalcGraph Graph
        {
            // Reading this creates and saves an empty graph of the current result type when none
            // exists, which changes the stored graph content.
            get { return graphSource.EnsureGraph(); }
        }

        public byte[] GraphContent
        {
            set { graphSource.SetGraphContent(value); }
        }

        public int GraphTypeCode
        {
            get { return graphSource.TypeCode; }
            set { graphSource.TypeCode = value; }
        }

        private BGDBA Source
        {
            get
            {
                // Any value other than Template or Graph, including Entity, reads from the cell
                // source.
                switch (sourceType)
                {
                    case DataBinderComponentsSourceType.Template:
                        return templateSource;
                    case DataBinderComponentsSourceType.Graph:
                        return graphSource;
                    default:
                        return fieldSource;
                }
            }
        }

        protected override string FindError()
        {
            if (TargetComponentType == null) return "Component class " + targetComponentClassName + " is not found";
            if (TargetField == null) return "Field " + targetFieldName + " is not found in " + targetComponentClassName;
            // Only the selected source is checked, so errors in the unselected sources are never
            // reported.
            return Source.GetSourceError();
        }

        protected override void BindInternal()
        {
            var member = TargetField;
            var type = BGMemberAccess.TypeOf(member);
            // If no component of the class is found, nothing is written.
            foreach (var component in UnityEngine.Object.FindObjectsOfType(TargetComponentType))
            {
                // Set before the value is read, so a graph runs once per component with that
                // component's GameObject. This is also done when the graph is not the selected
                // source.
                graphSource.SetContext(((Component)component).gameObject);
                // The source value is read again for each component and converted to the member's
                // type before it is set.
                BGMemberAccess.SetValue(component, member, BGMemberAccess.Convert(Source.ValueToBind, type));
            }
        }
    }
}
