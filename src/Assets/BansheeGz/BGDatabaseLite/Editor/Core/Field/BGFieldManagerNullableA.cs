using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Base for editors of nullable struct fields. A null value draws only a "+" button. A set
    /// value draws a remove button followed by the typed editor.
    /// </summary>
    public abstract class BGFieldManagerNullableA<T> : BGFieldManagerA where T : struct
    {
        //generic typed
        private BGFieldContract<T?> field;
        protected BGEntityViewContext entityContext;

        protected abstract T Edit(T value, BGFieldViewContext fieldContext);

        //Edit with UI width: up to Reset button(minus reset button)/Last(if true no reset button) 
        public override void Edit(BGEntityViewContext entityContext, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            this.entityContext = entityContext;

            try
            {
                //any field can be returned here, but if type is not derived from BGFieldContract<T?> then exception throws

                this.field = (BGFieldContract<T?>)field;
            }
            catch (InvalidCastException e)
            {
                Debug.LogError(BGUtil.Format(Messages.castFailed, field.FullName, field.GetType().FullName, typeof(T).FullName));
                Debug.LogException(e);
                // Rethrow after logging, so a field of the wrong type still aborts drawing this
                // cell.
                throw;
            }

            //get value for entity in field
            var value = this.field[entity.Index];

            //there is no value(NULL), so ~ only reset button with label "+"
            if (value == null)
            {
                if (GUILayout.Button(Messages.plus, fieldContext.Last ? BGStyle.CellButtonNoValue : BGStyle.CellButtonNoValueLB, fieldContext.Options))
                {
                    //no value, click button "+", set it to zero value
                    //by default set with zero value
                    this.field[entity.Index] = new T?(default(T));

                    BGEditorUtility.ResetHotControl();
                }

                // Return here, so the typed editor is never drawn for a null value.
                return;
            }

            //remember width
            var width = fieldContext.Width;
            // The finally restores the original width on every exit, including the early returns
            // after remove and custom GUI, so later cells keep their width.
            try
            {
                //prepare reset button
                fieldContext.Set(
                    BGEditorUtility.MinRowHeight,
                    fieldContext.Height
                );

                // [X]|
                // remove field
                if (BGEditorUtility.RemoveButton(fieldContext))
                {
                    //click button - remove field
                    this.field[entity.Index] = null;

                    BGEditorUtility.ResetHotControl();
                    return;
                }

                //editor (minus reset button) 
                fieldContext.Set(
                    width - BGEditorUtility.MinRowHeight,
                    fieldContext.Height
                );

                // Custom GUI handles the value itself. Nothing is written back to the field on
                // this path.
                if (this.CustomGui)
                {
                    ShowCustomGui(field, entity, value.Value, fieldContext);
                    return;
                }

                //some value, show editor field
                this.field[entity.Index] = new T?(this.Edit(value.Value, fieldContext));
            }
            finally
            {
                fieldContext.Set(
                    width,
                    fieldContext.Height
                );
            }
        }

        protected virtual bool CustomGui => false;
        protected virtual void ShowCustomGui(BGField field, BGEntity entity, T value, BGFieldViewContext context)
        {
        }


        public override bool CanReceiveKeyboardFocus => false;
    }
}
