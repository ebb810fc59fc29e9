/*
 * Editor support for coded fields whose values come from a delegate class implementing
 * BGCodedFieldDelegateI<T>. Edit draws each record's cell as a button showing the computed value.
 * A click opens a popup where a record-level delegate class name can be set; it is kept as a
 * BGFieldCodedValue in the field's storage. GetEditSettings edits the field-level delegate class
 * plus any subclass settings from OnConfigEdit. GetAddHandler collects a delegate name while a
 * field is being added, resolves it to a Type and passes it to the subclass's NewField. The
 * delegate text field with its "Pick..." type menu is shared through AddInterfaceEditor.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    
    public abstract class BGFieldManagerCodedA<T>:BGFieldManagerA
    {
        public override bool CanReceiveKeyboardFocus => false;

        /// <summary>
        /// Subclasses construct their concrete coded field here; delegateType is null when no name
        /// was entered, otherwise it has already been resolved and checked to implement
        /// BGCodedFieldDelegateI&lt;T&gt;.
        /// </summary>
        protected abstract void NewField(BGMetaEntity meta, string name, Type delegateType);

        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            // Both casts must succeed, so the field has to implement BGFieldCodedI and store
            // BGFieldCodedValue; any other field throws InvalidCastException.
            var fieldTyped = (BGFieldCodedI) field;
            var fieldStorable = (BGStorable<BGFieldCodedValue>) field;
            // The stored value holds the record-level delegate override; null means this record
            // has none.
            var storedValue = fieldStorable.GetStoredValue(entity.Index);

            // One of four styles is picked from two flags: whether the record has a stored value,
            // and whether this is the Last cell; the LB variants are used when it is not Last.
            var style = storedValue == null?
                fieldContext.Last? BGStyle.CellButtonNoValue : BGStyle.CellButtonNoValueLB
                    : fieldContext.Last? BGStyle.CellButton : BGStyle.CellButtonLB;

            object fieldObj = null;
            string exceptionMessage = null;
            // Getting the value may run delegate code that throws, so the exception is caught and
            // its message is drawn in red instead of breaking the GUI pass; "Exception!" is used
            // when the message is null.
            try
            {
                fieldObj = field.GetValue(entity.Index);
            }
            catch (Exception e)
            {
                style = new GUIStyle(style){ normal = { textColor = Color.red}};
                exceptionMessage = e.Message??"Exception!";
            }

            // The same text is used as the label and the tooltip: the exception message if any,
            // otherwise "null" or the value's ToString().
            var fieldString = exceptionMessage?? (fieldObj == null? "null" : fieldObj.ToString());
            if (!GUILayout.Button(new GUIContent(fieldString, fieldString), style, fieldContext.Options)) return;

            // The edit request is recorded and keyboard focus is cleared before the popup opens.
            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            BGEditorUtility.ResetKeyboardControl();

            // Captured by the popup closures and updated on each edit, so the text field keeps
            // showing what was typed between repaints.
            var delegateName = storedValue == null? BGUtil.Empty: storedValue.DelegateClass??BGUtil.Empty;
            
            BGPopup.Popup("coded field popup", 700, 80, popup =>
            {
                BGEditorUtility.Horizontal(() =>
                {
                    string delegateInfo;
                    // The record delegate takes precedence over the field's delegate instance;
                    // this row is display only, because its setter ignores input.
                    if (storedValue == null || string.IsNullOrEmpty(storedValue.DelegateClass))
                    {
                        if (fieldTyped.DelegateInstance == null) delegateInfo = "no delegate";
                        else delegateInfo = "field delegate (" + fieldTyped.DelegateInstance.GetType().FullName + ")";
                    }
                    else delegateInfo = "record delegate";
                    BGEditorUtility.TextField("current delegate", delegateInfo, text => { });
                });
                // Clearing the text removes the whole stored value through ClearValue. Non-empty
                // text re-reads storage rather than using the captured storedValue, because an
                // earlier edit may have cleared or created it, and it creates the
                // BGFieldCodedValue only when none exists.
                BGEditorUtility.TextField("delegate", delegateName, text =>
                {
                    delegateName = text;
                    if (string.IsNullOrEmpty(text))
                    {
                        field.ClearValue(entity.Index);
                        return;
                    }
                    var value = fieldStorable.GetStoredValue(entity.Index);
                    if (value == null)
                    {
                        value = new BGFieldCodedValue(field, entity);
                        fieldStorable.SetStoredValue(entity.Index, value);
                    }
                    value.DelegateClass = text;
                });
            });
        }
        
        /// <summary>
        /// Returns an action that opens a popup for field-level settings; every change is written
        /// straight to the field's DelegateClass.
        /// </summary>
        public override Action<BGField> GetEditSettings()
        {
            return field =>
            {
                var fieldTyped = (BGFieldCodedA<T>) field;
                var delegateClass = fieldTyped.DelegateClass;
                // Created once per invocation and shared with the picker, so picking a type can
                // ask this control to reset.
                var buttonReset = new BGEditorUtility.ResetControl();
                BGPopup.Popup("coded field field", 500, 80, popup =>
                {
                    buttonReset.OnGui();
                    AddInterfaceEditor(typeof(BGCodedFieldDelegateI<T>), buttonReset, () => delegateClass, text =>
                    {
                        delegateClass = text; 
                        fieldTyped.DelegateClass = delegateClass;
                    });
                    // Subclasses append their own settings below the delegate row.
                    OnConfigEdit(fieldTyped);

                });
            };
        }

        protected virtual void OnConfigEdit(BGFieldCodedA<T> typed) {}

        /// <summary>
        /// Each call builds a new handler bound to this manager's NewField, so the delegate name
        /// typed earlier does not carry over.
        /// </summary>
        public override AddHandler GetAddHandler() => new AddHandlerTyped<T>(NewField);

        /// <summary>
        /// Keeps the delegate name entered in the add-field UI between OnGui calls until AddField
        /// consumes it.
        /// </summary>
        internal class AddHandlerTyped<TValue> : AddHandler
        {
            private readonly Action<BGMetaEntity, string, Type> addMethod;
            private string delegateName;
            public readonly BGEditorUtility.ResetControl buttonResetDelegate = new BGEditorUtility.ResetControl();

            public AddHandlerTyped(Action<BGMetaEntity, string, Type> addMethod)
            {
                this.addMethod = addMethod;
            }

            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                buttonResetDelegate.OnGui();
                AddInterfaceEditor(typeof(BGCodedFieldDelegateI<TValue>), buttonResetDelegate, ()=> delegateName, text => delegateName = text);
            }

            /// <summary>
            /// Empty name gives a null delegate type. Otherwise the trimmed name is resolved, and a
            /// BGException is thrown if it is unknown or does not implement
            /// BGCodedFieldDelegateI&lt;TValue&gt;, so addMethod runs only with a valid type or
            /// null.
            /// </summary>
            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                Type delegateType;
                if (string.IsNullOrEmpty(this.delegateName)) delegateType = null;
                else
                {
                    delegateType = BGUtil.GetType(this.delegateName.Trim());
                    if (delegateType == null) throw new BGException("Unknown delegate {0}. Either check class name or it's namespace", this.delegateName);
                    if (!typeof(BGCodedFieldDelegateI<TValue>).IsAssignableFrom(delegateType)) throw new BGException("Delegate {0} does not implement {1}", this.delegateName, typeof(TValue).FullName);
                }
                
                addMethod(meta, name, delegateType);
            }
        }
        
        /// <summary>
        /// Draws the delegate class text field and a "Pick..." button. The menu lists only concrete
        /// classes assignable to delegateInterfaceType, checks the one whose FullName equals the
        /// current name, and on selection stores that FullName and requests a reset when a reset
        /// control is given.
        /// </summary>
        private static void AddInterfaceEditor(Type delegateInterfaceType, BGEditorUtility.ResetControl buttonResetDelegate, Func<string> providerDelegateName, Action<string> setterDelegateName)
        {
            BGEditorUtility.Horizontal(() =>
            {

                using (BGUsingEditor.LabelWidth(160))
                {
                    BGEditorUtility.TextField(
                        new GUIContent("delegate class",
                            "Optional name of delegate (i.e. full class name that implements " + typeof(T).Name +
                            "). If empty, then will use " + typeof(T).Name + "_Impl"), providerDelegateName(),
                        setterDelegateName);
                }

                if (!BGEditorUtility.Button("Pick...",60)) return;

                var menu = BGEditorUtility.GetRuntimeTypesMenu(
                    type => type.IsClass && !type.IsAbstract && delegateInterfaceType.IsAssignableFrom(type),
                    type => providerDelegateName() == type.FullName,
                    type =>
                    {
                        setterDelegateName(type.FullName);
                        buttonResetDelegate?.RequestReset();
                    });
                // With no matching classes, an info message names the interface's first generic
                // argument, e.g. "Int32" for BGCodedFieldDelegateI<int>.
                if (menu.GetItemCount() == 0)
                    BGEditorUtility.ShowInfo("Failed to find any classes implementing " +
                                             delegateInterfaceType.GetGenericArguments()[0].Name +
                                             ". Did you write your own classes?", true);
                else menu.ShowAsContext();
            });
        }



    }
    
}
