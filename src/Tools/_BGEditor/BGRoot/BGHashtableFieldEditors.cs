/*
 * Editors for one part of a hashtable entry that work through a single-row scratch field: the
 * entry's value is copied into row 0, the field's manager draws its usual editor for that row, and
 * the result is read back into the entry. The inlined editor copies back right after drawing. The
 * popup editor waits instead for value-changed events from a renamed copy of the scratch field,
 * which its popup edits.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGHashtableFieldEditorA: IDisposable
    {
        protected readonly BGEntityViewContext entityContext=new BGEntityViewContext(BGEntityViewContext.ModeEnum.Table);
        
        protected BGField field;
        public  BGFieldManagerA Manager => manager;

        protected readonly BGFieldManagerA manager;
        protected bool modified;
        /// <summary>
        /// The getter and setter read and write the part of an entry this editor handles, so the
        /// same editor code can serve different parts.
        /// </summary>
        protected Func<BGFieldHashtableValuesTable.Entry,object> getter;
        protected Action<BGFieldHashtableValuesTable.Entry, object> setter;

        public bool Modified => modified;

        protected BGHashtableFieldEditorA(BGField field, BGFieldManagerA manager,
            Func<BGFieldHashtableValuesTable.Entry, object> getter,
            Action<BGFieldHashtableValuesTable.Entry, object> setter)
        {
            this.field = field;
            this.manager = manager;
            this.getter = getter;
            this.setter = setter;
        }

        public abstract void Gui(BGFieldViewContext context, BGFieldHashtableValuesTable.Entry val);

        public virtual void Dispose()
        {
        }
    }

    public class BGHashtableFieldEditorInlined : BGHashtableFieldEditorA
    {
        public BGHashtableFieldEditorInlined(BGField field, BGFieldManagerA manager,
            Func<BGFieldHashtableValuesTable.Entry, object> getter, Action<BGFieldHashtableValuesTable.Entry, object> setter) :
            base(field, manager, getter, setter)
        {
        }

        public override void Gui(BGFieldViewContext context, BGFieldHashtableValuesTable.Entry val)
        {
            var origVal = getter(val);
            field.SetValue(0, origVal);
            Manager.Edit(entityContext, field, field.Meta.GetEntity(0), context);
            setter(val, field.GetValue(0));
            // Modified stays true once any draw changes the value; object.Equals compares boxed
            // values by value.
            modified = modified || !object.Equals(origVal, getter(val));
        }
    }

    public class BGHashtableFieldEditorPopup : BGHashtableFieldEditorA
    {
        private BGFieldHashtableValuesTable.Entry openedEntry;
        private BGFieldHashtableValuesTable.Entry editedEntry;

        private readonly string name;

        public BGHashtableFieldEditorPopup(BGField field, BGFieldManagerA manager,
            Func<BGFieldHashtableValuesTable.Entry, object> getter,
            Action<BGFieldHashtableValuesTable.Entry, object> setter)
            : base(field, manager, getter, setter)
        {
            name = field.Name + " (Popup)";

            // Repo events are switched on so that ValueChanged fires for the field the popup
            // edits.
            field.Meta.Repo.Events.On = true;
            ((BGFieldManagerA.PopupEditorI) manager).OnOpen += PopupOpen;
        }

        public override void Dispose()
        {
            ((BGFieldManagerA.PopupEditorI) Manager).OnOpen -= PopupOpen;
        }

        /// <summary>
        /// When a popup opens, the current scratch field is renamed with the Popup suffix and left
        /// to the popup, with its changes tracked. A new field with the original name, a new id and
        /// the same config then takes over row drawing. A field left over from an earlier popup is
        /// unsubscribed and deleted first.
        /// </summary>
        private void PopupOpen(object sender, BGField openedField, BGEntity entity)
        {
            var events = field.Meta.Repo.Events;
            var recreate = field.Meta.GetField(this.name, false);
            if (recreate != null)
            {
                recreate.ValueChanged -= FieldValueChanged;
                recreate.Delete();
            }

            var fullName = field.Name;
            field.Name = this.name;
            recreate = field;

            recreate.ValueChanged += FieldValueChanged;

            var bytes = recreate.ConfigToBytes();
            field = BGField.Create(recreate.Meta, recreate.GetType().AssemblyQualifiedName, BGId.NewId, fullName,
                bytes == null ? new ArraySegment<byte>(Array.Empty<byte>()) : new ArraySegment<byte>(bytes),
                false);
            // openedEntry is set only during Gui, so the popup is bound to the entry whose row was
            // being drawn when it opened.
            editedEntry = openedEntry;
        }

        public override void Gui(BGFieldViewContext context, BGFieldHashtableValuesTable.Entry val)
        {
            openedEntry = val;
            field.SetValue(0, getter(val));
            Manager.Edit(entityContext, field, field.Meta.GetEntity(0), context);
            openedEntry = null;
        }

        private void FieldValueChanged(object sender, BGEventArgsField args)
        {
            // Changes count only after a popup has been opened for an entry; each one copies row 0
            // of the changed field into that entry and marks the editor modified.
            if (editedEntry != null)
            {
                modified = true;
                setter(editedEntry, args.Entity.Meta.GetField(args.FieldId).GetValue(0));
            }
        }
    }
}
