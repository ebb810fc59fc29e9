/*
 * Draws the Unity inspector for a binder that targets a database. It has one tab with two
 * serialized property fields and the shared source method, and a second tab that counts the
 * configured entries and their mapped GameObjects. OnInspectorGUI refreshes the serialized object
 * before drawing and applies edits afterwards.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using static BansheeGz.BGDatabase.BGDataBinderDatabaseGo;

namespace BansheeGz.BGDatabase.Editor
{
    [CustomEditor(typeof(BGDataBinderDatabaseGo))]
    public class BGEditorDataBinderDatabaseGo : BGEditorDataBinderGoA
    {
        private BGDataBinderDatabaseGo DataBinder=> (BGDataBinderDatabaseGo) (object) dataBinderGo;
        
        protected override void OnEnableInternal()
        {
        }

        public override void OnInspectorGUI()
        {
            if (BGEditorUtility.EnterPlayModeBlock()) return;

            base.OnInspectorGUI();
            // Refreshing before drawing makes the PropertyField calls show the object's current
            // values.
            serializedObject.Update();
            
            
            BGEditorUtility.UniformStyle(OnInspectorGUIInternal);
            
            
            // Edits are written back only when some control reported a change during this pass.
            if (GUI.changed) serializedObject.ApplyModifiedProperties();
        }

        private void OnInspectorGUIInternal()
        {
            
            BGEditorUtility.TabPanel("Binding source", OnInspectorTab1);
            BGEditorUtility.TabPanel("Binding configuration", OnInspectorTab2);
        }

        //binder
        private void OnInspectorTab1()
        {
            SourceMethod(true);
            
            
            PropertyField("Database operations to follow");
            
            PropertyField("Database");
        }
        
        
        
        private void OnInspectorTab2()
        {
            var data = BGDataBinderDatabaseGo.BinderConfigMB;
            BinderConfigurationAInspector(data, "Database operations to follow");
        }


        private void BinderConfigurationAInspector(BinderConfigurationA config, string label)
        {
            // For example, two registered entries with lists of 3 and null give "registered:2" and
            // "mapped GameObjects:3"; a null list counts as zero.
            int fieldsCounter = 0, fields = 0;
            config.ForEach((field, type)=>
                {
                    fieldsCounter++;
                    var list = config.Find(type);
                    fields += list != null ? list.Length : 0;
                }
            );
            
            BGEditorUtility.Label(label + " registered:" +  fieldsCounter);
            BGEditorUtility.Label(label + " mapped GameObjects:" +  fields);
            
            if (fieldsCounter == 0)
            {
                BGEditorUtility.HelpBox("No configuration. Please call BGDataBinderA::Configure() method to setup", MessageType.Warning);
                return;
            }
            
            

            // Reached only when at least one entry is registered.
            BindButtons();
         
        }
    }
}
