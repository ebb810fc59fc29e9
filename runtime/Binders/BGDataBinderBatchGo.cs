/*
 * Holds three lists of bindings and runs them as one binder: field bindings first, then template
 * bindings, then graph bindings, each in list order. The error check walks the lists in the same
 * order and reports the first failing binding with its kind and 1-based position. Reverse binding
 * only touches the field bindings that allow it.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A binder with many bindings: cells, templates and graphs, each to its own target</summary>
    public class BGDataBinderBatchGo : BGDataBinderGoA
    {
        /// <summary>
        /// Any list may be null. The Ensure methods create a list on demand, and binding and error
        /// checking skip a null list.
        /// </summary>
        public List<BGDBField> FieldBinders;
        public List<BGDBTemplate> TemplateBinders;
        public List<BGDBGraph> GraphBinders;

        /// <summary>Whether the inspector shows the value each binding would write</summary>
        public bool ShowResults;

        public override bool SupportReverseBinding
        {
            // True when at least one field binding can write back; template and graph bindings are
            // not considered.
            get { return FieldBinders != null && FieldBinders.Exists(binder => binder.SupportReverseBinding); }
        }

        public List<BGDBField> EnsureFieldBinders()
        {
            return FieldBinders ?? (FieldBinders = new List<BGDBField>());
        }

        public List<BGDBTemplate> EnsureTemplateBinders()
        {
            return TemplateBinders ?? (TemplateBinders = new List<BGDBTemplate>());
        }

        public List<BGDBGraph> EnsureGraphBinders()
        {
            return GraphBinders ?? (GraphBinders = new List<BGDBGraph>());
        }

        protected override string FindError()
        {
            return FindError("Field", FieldBinders) ?? FindError("Template", TemplateBinders) ?? FindError("Graph", GraphBinders);
        }

        private static string FindError<T>(string kind, List<T> binders) where T : BGDBA
        {
            if (binders == null) return null;
            for (var i = 0; i < binders.Count; i++)
            {
                var error = binders[i].Error;
                // Positions are 1-based, so an error in the third field binding reads "Field
                // binder #3: " followed by its message.
                if (error != null) return kind + " binder #" + (i + 1) + ": " + error;
            }
            return null;
        }

        protected override void BindInternal()
        {
            Bind(FieldBinders);
            Bind(TemplateBinders);
            if (GraphBinders == null) return;
            // Every graph binding runs with this binder's GameObject as its context, set just
            // before binding.
            foreach (var binder in GraphBinders) binder.SetContext(gameObject);
            Bind(GraphBinders);
        }

        private static void Bind<T>(List<T> binders) where T : BGDBA
        {
            if (binders == null) return;
            // Bindings run in list order, so a later binding writing the same target overwrites an
            // earlier one.
            foreach (var binder in binders) binder.Bind();
        }

        protected override void ReverseBindInternal()
        {
            foreach (var binder in FieldBinders)
            {
                // Bindings that cannot write back are skipped instead of failing the whole reverse
                // bind.
                if (binder.SupportReverseBinding) binder.ReverseBind();
            }
        }
    }
}
