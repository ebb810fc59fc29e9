/*
 * Draws the shared editor controls that set how one cell-coloring setting picks a background
 * color: by an enum field, by a single-relation field, by a provider class name, or by a calc
 * graph. Enum and relation modes store the chosen field's id as a string on the settings. They
 * resolve it against the table's meta on each call and hand the resolved type or related table to
 * a cached split pane that lists values and edits per-value colors. Priority, provider and graph
 * edits write straight into the settings and call BGColoringWindow.InitAll to reload.
 */
using System;
using BansheeGz.BGDatabase;

using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract class BGColoringCellPane : BGView
	{
		/// <summary>
		/// Cached across repaints so the list selection survives; rebuilt only when the settings
		/// object or the enum type changes.
		/// </summary>
		private BGColoringEnumSplitPane enumSplitPane;
		/// <summary>
		/// Its window height is what the split panes use for their own height.
		/// </summary>
		private readonly BGColoringWindow coloringWindow;
		private BGColoringRelationSplitPane relationSplitPane;

		protected BGColoringCellPane(BGColoringWindow window)
		{
			coloringWindow = window;
		}

		/// <summary>
		/// InitAll runs only when the typed value differs from the stored one, so frames with no
		/// edit trigger no reload.
		/// </summary>
		protected static void ShowPriority(BGColoringModelCell settings)
		{
			using (BGUsingEditor.LabelWidth(80))
			{
				var newPriority = EditorGUILayout.IntField("Compare priority", settings.Priority, BGStyle.Editor_textField, GUILayout.Width(140));
				if (settings.Priority != newPriority)
				{
					settings.Priority = newPriority;
					BGColoringWindow.InitAll();
				}
			}
		}

		/// <summary>
		/// If the stored id fails to parse or names no field of this table, field stays null, the
		/// button shows the error style and a warning is drawn below.
		/// </summary>
		protected void ShowEnumGui(BGColoringModelCell settings, BGMetaEntity meta)
		{
			BGField field = null;
			BGId fieldId;
			//find saved field
			if (BGId.TryParse(settings.EnumModelNotNull.EnumFieldId, out fieldId))
				field = meta.GetField(fieldId);

			BGEditorUtility.Horizontal(() =>
			{
				BGEditorUtility.Label("Bgcolor be set for Enum field:");
				// The error style covers both a missing field and a stored field that is not an
				// enum.
				if (GUILayout.Button(field == null ? "No enum field selected" : field.Name, field is BGFieldEnumI ? BGStyle.Button : BGStyle.ButtonError))
				{
					BGColoringFieldChooser lister = null;
					BGPopup.Popup("Field chooser", 240, 300, window =>
					{
						//lazy init is needed for closure to work
						if (lister == null) lister = new BGColoringFieldChooser(meta, f => f is BGFieldEnumI) { HeightProvider = () => 300, OnSelect = f =>
						{
							// Choosing nothing clears the stored id; the new id is resolved at the
							// top of the next call, so the pane below switches then.
							settings.EnumModelNotNull.EnumFieldId = f == null ? null:f.Id.ToString();
							window.Close();
						}};
						lister.Gui();
					});
				}

				GUILayout.FlexibleSpace();
			});

			if (field != null)
			{
				var enumField = field as BGFieldEnumI;
				if (enumField != null)
				{
					//lazy init: we do not want clear splitter on setting change, only if enumModel or model meta has changed
					if (enumSplitPane == null || enumSplitPane.model != settings || enumSplitPane.enumType != enumField.EnumType)
						enumSplitPane = new BGColoringEnumSplitPane(settings, enumField.EnumType) {HeightGetter = () => coloringWindow.position.height};

					enumSplitPane.Gui();
				}
				else
					BGEditorUtility.HelpBox("Field " + field.Name + " is not enum type", MessageType.Warning);
			}
			else 
				BGEditorUtility.HelpBox("No enum field selected", MessageType.Warning);
		}


		/// <summary>
		/// Same flow as ShowEnumGui, but the field must be a single-relation contract and the split
		/// pane lists rows of the related table.
		/// </summary>
		protected void ShowRelationGui(BGColoringModelCell settings, BGMetaEntity meta)
		{
			BGField field = null;
			BGId fieldId;
			//find saved field
			if (BGId.TryParse(settings.RelationModelNotNull.RelationFieldId, out fieldId))
				field = meta.GetField(fieldId);

			BGEditorUtility.Horizontal(() =>
			{
				BGEditorUtility.Label("BgColor will be set for value of text `column` put in cell");
				if (GUILayout.Button(field == null ? "No contract field selected" : field.Name, field is BGFieldRelationSingleContract ? BGStyle.Button : BGStyle.ButtonError))
				{
					BGColoringFieldChooser lister = null;
					BGPopup.Popup("Field chooser", 240, 300, window =>
					{
						//lazy init is needed for closure to work
						if (lister == null)
							lister = new BGColoringFieldChooser(meta, f => f is BGFieldRelationSingleContract) {HeightProvider = () => 300, OnSelect = f =>
							{
								settings.RelationModelNotNull.RelationFieldId = f == null ? null : f.Id.ToString();
								window.Close();
							}};
						lister.Gui();
					});
				}

				GUILayout.FlexibleSpace();
			});

			if (field != null)
			{
				var relationField = field as BGFieldRelationSingleContract;
				if (relationField != null)
				{
					//lazy init: we do not want clear splitter on setting change, only if relationModel or model meta has changed
					if (relationSplitPane == null || relationSplitPane.model != settings || relationSplitPane.meta.Id != relationField.RelatedMeta.Id)
						relationSplitPane = new BGColoringRelationSplitPane(settings, relationField.RelatedMeta) { HeightGetter = () => coloringWindow.position.height };

					relationSplitPane.Gui();
				}
				else
					BGEditorUtility.HelpBox("Field " + field.Name + " is not contract type", MessageType.Warning);
			}
			else
				BGEditorUtility.HelpBox("No contract field selected", MessageType.Warning);
		}

		/// <summary>
		/// Each provider text change reinitializes all windows; the Sample button only reports, in
		/// an info dialog, whether the name resolves to a type assignable to BGCellColorProvider.
		/// </summary>
		protected void ShowProviderGui(BGColoringModelCell settings)
		{
			BGEditorUtility.Horizontal(() =>
			{
				using (BGUsingEditor.LabelWidth(100))
					BGEditorUtility.TextField("Setter C# class", settings.Provider, f => { settings.Provider = f; BGColoringWindow.InitAll(); });

				if (BGEditorUtility.Button("Sample", 120))
				{
					string info;
					if (string.IsNullOrEmpty(settings.Provider))
						info = "No class is specified" + Environment.NewLine + "If you specify it you will be able to use calc graph and/or your own code to customize color" + Environment.NewLine + "Use sample button to see sample of code";
					else
					{
						// A null result selects the not-found message.
						var type = BGUtil.GetType(settings.Provider);
						if (type == null)
							info = "No class is specified" + Environment.NewLine + "Class is not found" + Environment.NewLine + "Use sample button to see sample of code";
						else if (typeof(BGCellColorProvider).IsAssignableFrom(type))
							info = "Class specified is valid" + Environment.NewLine + "It is of appropriate type" + Environment.NewLine + "Have fun !";
						else
							info = "No class is specified" + Environment.NewLine + "Class specified is valid" + Environment.NewLine + "but it is not of " + nameof(BGCellColorProvider) + " type !";
					}

					BGEditorUtility.ShowInfo(info);
				}
			});
		}

		/// <summary>
		/// Edits a graph parsed from the stored JSON, or a new color-typed graph when none is
		/// stored or the text is blank. The graph is written back and windows reinitialized only
		/// inside the callback handed to OpenWindow.
		/// </summary>
		protected void ShowGraphGui(BGColoringModelCell settings)
		{

			BGEditorUtility.Horizontal(() =>
			{
				BGEditorUtility.Label("Config Graph:",80);
				if (BGEditorUtility.Button("Edit ...", 80))
				{
					BGCalcGraph graph;
					if (settings.GraphModel == null || string.IsNullOrWhiteSpace(settings.GraphModel.Graph))
						graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Color);
					else
					{
						graph = BGCalcGraph.ExistingGraph();
						graph.FromJsonString(settings.GraphModel.Graph);
					}

					BGCalcWindow.OpenWindow(new BGCalcGraphViewContext(graph, BGCalcTypeCodeRegistry.Color), 
						() =>
						{
							// GraphModelNotNull is used because GraphModel may be null when the
							// graph was newly created.
							settings.GraphModelNotNull.Graph = graph.ToJsonString();
							BGColoringWindow.InitAll();
						});
				}
				GUILayout.FlexibleSpace();
			});
		}
	}
}
