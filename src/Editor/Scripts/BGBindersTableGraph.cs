/*
 * Draws the editor table for a batch binder's graph binders. Its two columns choose the graph's
 * result type and open the graph in a separate calculation window. The shown result is computed by
 * evaluating the graph against the batch component's GameObject, with any exception shown as text.
 * Edits made in the window are written back through a static save callback. That callback
 * serializes the graph to base64 and stores it in the binder's GraphContent via SerializedObject.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGBindersTableGraph : BGBindersTable<BGDBGraph>
	{
		/// <summary>
		/// Supplies the GameObject the graphs are evaluated against and owns the GraphBinders list
		/// that rows are added to and removed from.
		/// </summary>
		private BGDataBinderBatchGo dataBinderBatchGo;

		protected override Type GetValueType(BGDBGraph binder)
		{
			return typeof(string);
		}

		protected override void ShowResult(BGDBGraph item, float totalWidth)
		{
			string data;
			try
			{
				// The context is set before reading the value, and any failure is shown in place
				// of the result.
				item.SetContext(dataBinderBatchGo.gameObject);
				var value = item.ValueToBind;
				data = value == null ? BGLoc.Ed_Graph_SourceValueNull : value.ToString();
			}
			catch (Exception e)
			{
				data =  BGLoc.Ed_Graph_BindFailed + e.Message;
			}
			GUILayout.TextArea(data, BGStyle.Editor_textArea, GUILayout.Width(totalWidth));
		}

		protected override void AddColumnsInternal(float availableSpace)
		{
			columns.Add(new Column(
				availableSpace / 2f,
				BGLoc.Ed_Graph_Type,
				BGLoc.Tip_Ed_Graph_Type,
				(key, binder, options) =>
				{
					var field = (BGDBGraph) binder;
					var typeCode = BGCalcTypeCodeRegistry.Get(field.TypeCode);
					var value = GUILayout.Button(typeCode.Name, BGStyle.CellButtonLB, options);
					if(!value) return;

					var typeEnum = BGEditorDataBinderGraphGo.TypeOptions;
					var menu = new GenericMenu();
					foreach (var code in typeEnum)
					{
						// The current type is shown checked. Choosing it again does nothing;
						// otherwise the user must confirm before the type changes, and declining
						// leaves it unchanged.
						menu.AddItem(new GUIContent(code.Name), Equals(typeCode, code), e =>
						{
							var newTypeCode = (BGCalcTypeCode) e;
							if (field.TypeCode == newTypeCode.TypeCode) return;
							field.EnsureGraph();
							if(!BGEditorDataBinderGraphGo.ConfirmSetResultRemoval(field.Graph, dataBinderBatchGo))return;
							field.TypeCode = newTypeCode.TypeCode;
						}, code);
					}
					menu.ShowAsContext();

				}));
			columns.Add(new Column(
				availableSpace / 2f,
				BGLoc.Ed_Graph_Graph,
				BGLoc.Tip_Ed_Graph_Graph, (key, binder, options) =>
				{
					var field = (BGDBGraph) binder;
					var value = GUILayout.Button(BGLoc.Ed_Graph_Open, BGStyle.CellButtonLB, options);
					if (!value) return;
					field.EnsureGraph();
					EditGraph(key, dataBinderBatchGo, field, BGCalcTypeCodeRegistry.Get(field.TypeCode));
				}));
		}

		/// <summary>
		/// These static fields carry the graph being edited from EditGraph to the save callback;
		/// opening another graph overwrites them.
		/// </summary>
		private static int remoteIndex;
		private static BGCalcGraph remoteGraph;
		private static BGDataBinderBatchGo remoteBinder;
		private static BGDBGraph remoteBinderGraph;

		private static void EditGraph(int key, BGDataBinderBatchGo go, BGDBGraph gdbField, BGCalcTypeCode typeCode)
		{
			remoteGraph = gdbField.EnsureGraph();
			remoteBinder = go;
			remoteBinderGraph = gdbField;
			remoteIndex = key;
			
			// The window receives the graph only while the binder still holds the same graph
			// instance, and null after it is replaced.
			BGCalcWindow.OpenWindow(new BGCalcGraphViewContext(() => remoteGraph == gdbField.Graph ? remoteGraph : null, typeCode, BGCalcGraphTypeEnum.Binder), SaveGraphInRemoteData);

		}

		private static void SaveGraphInRemoteData()
		{

			// Nothing is saved unless all three remote references are set.
			if (remoteGraph == null || remoteBinderGraph == null ||
			    remoteBinder == null) return;
			var serializedObject = new SerializedObject(remoteBinder);
			// The key captured at open time is used as the element index into GraphBinders.
			var prop = serializedObject.FindProperty(nameof(BGDataBinderBatchGo.GraphBinders))
				.GetArrayElementAtIndex(remoteIndex).FindPropertyRelative(nameof(BGDBGraph.GraphContent));
			var bytes = remoteGraph.ToBytes();
			var s = System.Convert.ToBase64String(bytes);
			prop.stringValue = s;
			// Writing through SerializedObject lets Unity register the change for undo and mark
			// the object dirty.
			serializedObject.ApplyModifiedProperties();
		}

		protected override void ClearAll(BGDBGraph binder)
		{
			base.ClearAll(binder);
			binder.GraphContent = null;
		}

		protected override BGDBGraph Add()
		{
			var dbGraph = new BGDBGraph();

			dataBinderBatchGo.EnsureGraphBinders().Add(dbGraph);
			return dbGraph;
		}

		protected override void Delete(BGDBGraph binder)
		{
			dataBinderBatchGo.GraphBinders.Remove(binder);
		}
	}
}
