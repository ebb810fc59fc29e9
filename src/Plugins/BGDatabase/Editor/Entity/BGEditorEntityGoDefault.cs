/*
 * Draws a Unity inspector for a BGEntityGo component. In it the user picks a database table (meta)
 * and a row (entity), then edits that row's fields in place. Edits go through Change, which
 * records an undo step, edits a SerializedProperty and applies it; most paths also set entityGo
 * directly so the display follows at once. The constructor subscribes to the component's
 * entity-change event and, through MonitorEntity, to repository-wide changes and to updates of the
 * current entity. Dispose must be called to detach those handlers. When autosave is on, an update
 * to the watched entity outside play mode saves the repository.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGEditorEntityGoDefault
	{
		/// <summary>
		/// Built lazily and shared by all instances; the constructor resets it to null so the next
		/// read rebuilds it and picks up the current editor skin.
		/// </summary>
		private static GUIStyle numberLabelStyle;

		protected static GUIStyle NumberLabelStyle
		{
			get
			{
				if (numberLabelStyle != null)
					return numberLabelStyle;
				numberLabelStyle = new GUIStyle
				{
					alignment = TextAnchor.MiddleCenter,
					stretchWidth = true
				};
				// Only the dark skin gets an explicit text color; otherwise the GUIStyle default
				// color stays.
				if (BGStyle.GuiSkin == BGGuiSkin.Dark)
				{
					numberLabelStyle.normal.textColor = BGStyleDark.LabelColor;
				}
				return numberLabelStyle;
			}
		}

		/// <summary>
		/// Carries the three values the outer constructor copies into its readonly fields.
		/// </summary>
		public class BGEditorEntityGoContext
		{
			private BGEntityGo entityGo;
			private SerializedObject serializedObject;
			private Action repaint;

			public BGEntityGo EntityGo
			{
				get => entityGo;
				set => entityGo = value;
			}

			public SerializedObject SerializedObject
			{
				get => serializedObject;
				set => serializedObject = value;
			}

			public Action Repaint
			{
				get => repaint;
				set => repaint = value;
			}

			public BGEditorEntityGoContext(BGEntityGo entityGo, SerializedObject serializedObject, Action repaint)
			{
				this.entityGo = entityGo;
				this.serializedObject = serializedObject;
				this.repaint = repaint;
			}
		}

		protected readonly BGEntityGo entityGo;

		protected readonly SerializedObject serializedObject;

		protected readonly Action repaint;

		// remember entity and meta - we may need to remove listeners on dispose() - after entity in game object was set to null
		private BGId entity;

		/// <summary>
		/// Set together with entity in MonitorEntity; needed to find the table whose listener must
		/// be removed.
		/// </summary>
		private BGId meta;

		/// <summary>
		/// Passed to the table tree opened by the meta button; the default is null and subclasses
		/// may override it.
		/// </summary>
		public virtual BGTreeViewMeta.TreeConfig MetaTreeConfig
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Default repository events are switched on before subscribing. MonitorEntity is also
		/// called once directly, so an entity already assigned is watched, not only ones assigned
		/// later.
		/// </summary>
		public BGEditorEntityGoDefault(BGEditorEntityGoContext context)
		{
			entityGo = context.EntityGo;
			serializedObject = context.SerializedObject;
			repaint = context.Repaint;
			numberLabelStyle = null;
			BGRepo.DefaultEvents.On = true;
			entityGo.OnEntityChange.AddListener(MonitorEntity);
			MonitorEntity(entityGo);
		}

		/// <summary>
		/// Removes the component listener first, then the entity listeners, which rely on the
		/// stored ids rather than on entityGo.Entity.
		/// </summary>
		public void Dispose()
		{
			if (entityGo != null && entityGo.OnEntityChange != null)
			{
				entityGo.OnEntityChange.RemoveListener(MonitorEntity);
			}
			EntityListenersRemove();
		}

		/// <summary>
		/// Removes the previous handlers first, so repeated calls or a switch of entity never leave
		/// duplicate subscriptions; OnAnyChange is re-added even when the new entity is null.
		/// </summary>
		private void MonitorEntity(BGEntityGo i)
		{
			EntityListenersRemove();
			BGRepo.DefaultEvents.OnAnyChange += OnAnyChange;
			BGEntity entity = i.Entity;
			if (entity == null)
			{
				return;
			}
			// Ids are stored rather than the entity, so the listener can still be removed after
			// the component no longer refers to it.
			entity.Meta.AddEntityUpdatedListener(entity.Id, EntityChanged);
			this.entity = entity.Id;
			meta = entity.MetaId;
		}

		private void EntityListenersRemove()
		{
			BGRepo.DefaultEvents.OnAnyChange -= OnAnyChange;
			// An empty id means no entity listener was ever added; the null-conditional skips
			// removal when the table is no longer in the repository.
			if (entity != BGId.Empty)
			{
				BGRepo.I.GetMeta(meta)?.RemoveEntityUpdatedListener(entity, EntityChanged);
			}
		}

		/// <summary>
		/// Autosave runs only when the preference is on and the editor is not playing; after
		/// saving, an open repository window is marked saved through a delayed call.
		/// </summary>
		protected virtual void EntityChanged(object sender, BGEventArgsEntityUpdated e)
		{
			if (!BGEditorPrefs.EntityAutosave)
			{
				return;
			}
			if (EditorApplication.isPlaying)
			{
				return;
			}
			Save();
			if (BGRepoWindow.Active)
			{
				BGEditorUtility.InvokeDelayed(1, delegate
				{
					BGRepoWindow.Instance.MarkRepoSaved();
				});
			}
		}

		/// <summary>
		/// Any change in the repository repaints the inspector, so shown values stay current.
		/// </summary>
		private void OnAnyChange(object i, BGEventArgsAnyChange e)
		{
			repaint();
		}

		public virtual void Gui()
		{
			EntityGui();
		}

		/// <summary>
		/// Loads the default repository on demand and shows only a settings hint if the repository
		/// or settings are not usable. serializedObject.Update runs before any property is read.
		/// The sections then drawn are: meta picker, init-with-first toggle, id field, entity
		/// button, previous/next navigation, and finally the entity's fields.
		/// </summary>
		public virtual void EntityGui()
		{
			if (!BGRepo.DefaultRepoLoaded)
			{
				BGRepo.Load();
			}
			if (!BGRepo.Ok || !BGSettingsEditor.OkWithLoad)
			{
				BGEditorUtility.Label(Res.PleaseCheckSettings);
				return;
			}
			serializedObject.Update();
			BGMetaEntity meta = entityGo.Meta;
			BGEntity entity = entityGo.Entity;
			BGEditorUtility.UniformStyle(delegate
			{
				GUILayout.Label(Res.EntityReference, BGStyle.TableName);
				BGEditorUtility.Vertical(BGStyle.TableBack, delegate
				{
					GUILayoutOption labelWidth = GUILayout.Width(EditorGUIUtility.labelWidth);
					BGEditorUtility.Horizontal(delegate
					{
						BGEditorUtility.Label(Res.DefaultEntityLabel, labelWidth);
						// The meta button is disabled when a MetaConstraint fixes the table.
						using (BGUsingEditor.DisableGUI(entityGo.MetaConstraint != null))
						{
							if (BGEditorUtility.Button(meta == null ? Res.NoValue : meta.Name, 0))
							{
								BGTreeViewMeta bGTreeViewMeta = new BGTreeViewMeta(MetaTreeConfig)
								{
									UseScrollView = true,
									HeightProvider = (() => 500)
								};
								BGPopup.Popup(Res.OpenEntityMeta, 450f, 500f, delegate
								{
									bGTreeViewMeta.Gui();
								}, delegate(BGPopup popup)
								{
									bGTreeViewMeta.OnSelect = delegate(BGMetaObject m)
									{
										BGMetaEntity metaEntity2 = (BGMetaEntity)m;
										// Choosing a table clears the stored entity id, because an
										// old entity belongs to another table; both writes happen
										// before Change applies them, so they form one undo step.
										Change(serializedObject, "metaId", delegate(SerializedProperty property)
										{
											entityGo.Meta = metaEntity2;
											property.stringValue = metaEntity2.Id.ToString();
											EntitySetValue(serializedObject, null);
										});
										popup.Close();
									};
								});
							}
						}
					});
					BGEditorUtility.Horizontal(delegate
					{
						BGEditorUtility.Label(Res.InitWithFirstLabel, labelWidth);
						bool initWithFirst = GUILayout.Toggle(entityGo.InitWithFirst, Res.ObsoleteSwitchOn, BGStyle.Editor_toggle);
						if (initWithFirst != entityGo.InitWithFirst)
						{
							// Turning the option on clears the stored entity; turning it off keeps
							// whatever id is stored.
							Change(serializedObject, "initWithFirst", delegate(SerializedProperty property)
							{
								if (initWithFirst)
								{
									EntitySetValue(serializedObject, null);
								}
								property.boolValue = initWithFirst;
							});
							EditorApplication.RepaintHierarchyWindow();
							// ExitGUI throws the exception Unity uses to abort the current GUI
							// pass, so the rest of this pass is not laid out with stale values.
							GUIUtility.ExitGUI();
						}
					});
					using (BGUsingEditor.DisableGUI(entityGo.InitWithFirst))
					{
						BGEditorUtility.Horizontal(delegate
						{
							BGEditorUtility.Label(Res.IdLabel, labelWidth);
							string oldId = (entity == null) ? Res.ObsoleteSwitchOn : entity.Id.ToString();
							// DelayedTextField returns the new text only when editing is
							// committed, so the listener below runs once per commit, not once per
							// keystroke.
							string text = EditorGUI.DelayedTextField(GUILayoutUtility.GetRect((float)EditorGUIUtility.fieldWidth - 82f, 17f), oldId, BGStyle.Editor_textField);
							if (!string.Equals(text, oldId))
							{
								EntityEditorListener(text, meta);
							}
							using (BGUsingEditor.DisableGUI(entity == null))
							{
								if (GUILayout.Button(Res.CopyIdToBuffer, BGStyle.Button, GUILayout.Width(44f)))
								{
									BGEditorUtility.CopyToClipboard(entity.Id.ToString());
								}
							}
							if (GUILayout.Button(Res.PasteIdFromBuffer, BGStyle.Button, GUILayout.Width(46f)))
							{
								string clipboardValue = BGEditorUtility.GetClipboardValue();
								// Clipboard text must be exactly 22 characters and parse to a
								// non-empty id; anything else is rejected with Res.NotValidValue.
								BGEditorUtility.ExitIf(clipboardValue == null || clipboardValue.Length != 22, Res.NotValidValue);
								BGEditorUtility.ExitIf(BGId.Parse(clipboardValue).IsEmpty, Res.NotValidValue);
								EntityEditorListener(clipboardValue, meta);
							}
						});
					}
					using (BGUsingEditor.DisableGUI(entityGo.Meta == null || entityGo.InitWithFirst))
					{
						BGEditorUtility.Horizontal(delegate
						{
							EditorGUILayout.LabelField(Res.EntityReference, labelWidth);
							if (GUILayout.Button((entity == null) ? Res.NoValue : BGEditorUtility.GetEntityName(entity), (entity == null) ? BGStyle.ButtonNoValue : BGStyle.Button))
							{
								// If the navigation handler consumes the click, the entity picker
								// is not opened.
								if (BGEntityNavigation.OnNavigationButtonPressed(entity, BGEntityNavigation.EffectOrigin.Inspector))
								{
									return;
								}
								BGMetaManagerA.GetManager(entityGo.Meta.GetType()).ChoseObject(entityGo.Meta, chosen => ChangeAndSelectEntity(entityGo, serializedObject, chosen));
							}
							// GUI is re-enabled just for the drag area, so entities can be dropped
							// even while the button above is disabled; the earlier state is then
							// restored.
							bool enabled = GUI.enabled;
							GUI.enabled = true;
							BGEntityDragNDrop.DragArea(GUILayoutUtility.GetLastRect(), OnEntityDropped);
							GUI.enabled = enabled;
						});
						BGEditorUtility.Horizontal(delegate
						{
							BGEditorUtility.Label(Res.ObsoleteSwitchOn, labelWidth);
							// -1 when there is no entity or it is not found, which disables both
							// arrows and shows Res.NotAvailable.
							int entityNumber = (entity == null) ? (-1) : entity.Meta.FindEntityIndex(e => e.Id == entity.Id);
							using (BGUsingEditor.DisableGUI(entityNumber < 0))
							{
								if (GUILayout.Button(BGBinaryResources.BGPrevious.Texture, BGStyle.Button, BGEditorUtility.GetOptions(28f, 16f)) && entity != null)
								{
									BGMetaEntity meta2 = entity.Meta;
									int num = entityNumber;
									// Wraps around: with 5 entities and index 0, previous selects
									// index 4.
									ChangeAndSelectEntity(entityGo, serializedObject, meta2[(num > 0) ? (num - 1) : (entity.Meta.CountEntities - 1)]);
								}
							}
							// Shows a 1-based position, e.g. index 0 of 5 entities gives "1",
							// Res.SlashSimple and "5".
							GUILayout.Label((entity == null || entityNumber < 0) ? Res.NotAvailable : ((entityNumber + 1) + Res.SlashSimple + entity.Meta.CountEntities), NumberLabelStyle, Array.Empty<GUILayoutOption>());
							using (BGUsingEditor.DisableGUI(entityNumber < 0))
							{
								if (GUILayout.Button(BGBinaryResources.BGNext.Texture, BGStyle.Button, BGEditorUtility.GetOptions(28f, 16f)) && entity != null)
								{
									BGMetaEntity meta3 = entity.Meta;
									int num2 = entityNumber;
									// Wraps around: with 5 entities and index 4, next selects
									// index 0.
									ChangeAndSelectEntity(entityGo, serializedObject, meta3[(num2 == entity.Meta.CountEntities - 1) ? 0 : (num2 + 1)]);
								}
							}
						});
					}
				});
				ShowFields(entity);
				// Runs after drawing, so a pending navigation effect for the inspector is applied
				// in the same pass.
				BGEntityNavigation.ProcessEffect(BGEntityNavigation.EffectOrigin.Inspector);
			});
		}

		/// <summary>
		/// A dropped entity from another table also switches metaId, unless a MetaConstraint names
		/// a different table, in which case only an info message is shown. Either branch writes
		/// every property in one Change call and turns initWithFirst off. Only serialized
		/// properties change here, not entityGo directly.
		/// </summary>
		private void OnEntityDropped(BGEntity dropped)
		{
			if (entityGo.Meta == null || entityGo.Meta.Id != dropped.MetaId)
			{
				if (entityGo.MetaConstraint != null && entityGo.MetaConstraint.Id != dropped.MetaId)
				{
					BGEditorUtility.ShowInfo(Res.ChangeMetaInPg, true);
					return;
				}
				BGEditorDataBinderGoA.Change(serializedObject, new string[3]
				{
					"metaId",
					"entity",
					"initWithFirst"
				}, delegate(SerializedProperty[] properties)
				{
					properties[0].stringValue = dropped.MetaId.ToString();
					properties[1].stringValue = dropped.Id.ToString();
					properties[2].boolValue = false;
				});
			}
			else
			{
				BGEditorDataBinderGoA.Change(serializedObject, new string[2]
				{
					"entity",
					"initWithFirst"
				}, delegate(SerializedProperty[] properties)
				{
					properties[0].stringValue = dropped.Id.ToString();
					properties[1].boolValue = false;
				});
			}
			EditorApplication.RepaintHierarchyWindow();
		}

		/// <summary>
		/// With no entity only a hint is shown; otherwise this draws the autosave controls, the
		/// entity's fields and, unless disabled, reverse relations.
		/// </summary>
		protected virtual void ShowFields(BGEntity entity)
		{
			GUILayout.Space(4f);
			if (entity == null)
			{
				BGEditorUtility.Vertical(BGStyle.TableBack, delegate
				{
					BGEditorUtility.HelpBox(Res.CheckMetaEntity, MessageType.Info);
				});
			}
			else
			{
				GUILayout.Label(Res.ReferredEntityFields, BGStyle.TableName);
				BGEditorUtility.Vertical(BGStyle.TableBack, delegate
				{
					BGEditorUtility.Horizontal(delegate
					{
						BGEditorUtility.Toggle(Res.AutosaveEntityOption, BGEditorPrefs.EntityAutosave, delegate(bool value)
						{
							BGEditorPrefs.EntityAutosave = value;
						});
						using (BGUsingEditor.DisableGUI(BGEditorPrefs.EntityAutosave))
						{
							// Manual save is disabled while autosave is on; in play mode it asks
							// for confirmation unless runtime save warnings are disabled.
							if (BGEditorUtility.Button(Res.SaveEntity, FieldValueWidth))
							{
								if (!EditorApplication.isPlaying || BGEditorPrefs.DisableRuntimeWarningsOnSave)
								{
									Save();
								}
								else
								{
									BGEditorUtility.Confirm(Res.ConfirmSaveInPlayMode, delegate
									{
										Save();
									});
								}
							}
						}
					}, Array.Empty<GUILayoutOption>());
					if (!BGEditorPrefs.EntityAutosaveWarning)
					{
						BGEditorUtility.Horizontal(delegate
						{
							BGEditorUtility.HelpBox(Res.AutoSaveHelp, MessageType.Warning);
							if (BGEditorUtility.Button(Res.Hide))
							{
								// Dismissal is stored in preferences, so the warning stays hidden
								// in later sessions.
								BGEditorPrefs.EntityAutosaveWarning = true;
								GUIUtility.ExitGUI();
							}
						}, Array.Empty<GUILayoutOption>());
					}
					BGEntityViewContext context = BGEditorEntityGoDefault.Context;
					BGFieldViewContext fieldContext = BGEditorEntityGoDefault.FieldContext;
					GUILayoutOption[] options = BGEditorEntityGoDefault.LabelOptions;
					// The first drawn row uses CellHeader and later rows use CellHeaderLRB; a
					// skipped name field does not consume the first style.
					bool first = true;
					entity.Meta.ForEachField(delegate(BGField field)
					{
						// When the table has EmptyName, the name field is not shown.
						if (!(entity.Meta.EmptyName && field is BGFieldEntityNameContract))
						{
							BGEditorUtility.Horizontal(delegate
							{
								GUILayout.Label(field.Name + ((field is BGFieldNested) ? Res.NestedSuffix : Res.ObsoleteSwitchOn), first ? BGStyle.CellHeader : BGStyle.CellHeaderLRB, options);
								BGFieldManagerA.GetManager(field.GetType()).Edit(context, field, entity, fieldContext);
							});
							first = false;
						}
					});
					if (BGEditorPrefs.NoBackwardRelationNavigation)
					{
						return;
					}
					// Each reverse relation pointing at this table gets its own row, drawn through
					// a new BGReverseRelationColumn.
					using (List<BGField>.Enumerator enumerator = BGReverseRelationColumn.GetReverseRelations(entity.Meta).GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							BGField relation = enumerator.Current;
							BGEditorUtility.Horizontal(delegate
							{
								GUILayout.Label(relation.FullName + Res.ReverseRelations, BGStyle.CellHeaderLRB, options);
								new BGReverseRelationColumn(entity.Meta, relation, context).OnGui(entity, fieldContext);
							});
						}
					}
				});
			}
		}

		/// <summary>
		/// Text that fails to parse leaves the id empty because the exception is swallowed. A valid
		/// id is first looked up in the current table, then in the whole repository. A match in
		/// another table switches metaId as well, inside the same Change. Input that resolves to
		/// nothing clears the reference.
		/// </summary>
		private void EntityEditorListener(string input, BGMetaEntity meta)
		{
			BGEntity entity = null;
			BGId bGId = BGId.Empty;
			try
			{
				bGId = new BGId(input.Trim());
			}
			catch
			{
			}
			if (BGId.Empty != bGId)
			{
				if (meta != null)
				{
					entity = meta[bGId];
				}
				if (entity == null)
				{
					entity = BGRepo.I.GetEntity(bGId);
				}
			}
			Change(serializedObject, "entity", delegate(SerializedProperty property)
			{
				if (entity != null)
				{
					if (entityGo.MetaId != entity.MetaId)
					{
						MetaSetValue(serializedObject, entity.MetaId.ToString());
					}
					entityGo.Entity = entity;
					property.stringValue = entity.Id.ToString();
					return;
				}
				entityGo.Entity = null;
				property.stringValue = null;
			});
		}

		/// <summary>
		/// Writes without applying; it is only called inside Change actions, which apply
		/// afterwards.
		/// </summary>
		private static void EntitySetValue(SerializedObject serializedObject, string value)
		{
			serializedObject.FindProperty("entity").stringValue = value;
		}

		/// <summary>
		/// Same as EntitySetValue: relies on the enclosing Change to apply.
		/// </summary>
		private static void MetaSetValue(SerializedObject serializedObject, string value)
		{
			serializedObject.FindProperty("metaId").stringValue = value;
		}

		/// <summary>
		/// A null entity clears the stored id and the component's reference.
		/// </summary>
		private static void ChangeAndSelectEntity(BGEntityGo entityGo, SerializedObject serializedObject, BGEntity entity)
		{
			Change(serializedObject, "entity", delegate(SerializedProperty property)
			{
				property.stringValue = entity?.Id.ToString();
				entityGo.Entity = entity;
			});
			EditorApplication.RepaintHierarchyWindow();
		}

		/// <summary>
		/// Undo is recorded before the property is edited, and ApplyModifiedProperties runs after
		/// the action, so any other properties the action writes on the same serializedObject are
		/// applied in the same step.
		/// </summary>
		protected static void Change(SerializedObject serializedObject, string name, Action<SerializedProperty> action)
		{
			Undo.RecordObject(serializedObject.targetObject, Res.EntityChange);
			SerializedProperty arg = serializedObject.FindProperty(name);
			action(arg);
			serializedObject.ApplyModifiedProperties();
		}

		public static void Save()
		{
			BGRepoSaver.SaveAndMarkAsSaved();
		}

		/// <summary>
		/// Draws a picker for any string property holding an entity id from the given table. The
		/// button shows Res.NoValue when the value is empty, unparseable or not found in that
		/// table.
		/// </summary>
		public void EntityEditor(string propertyName, string labelName, BGMetaEntity meta)
		{
			SerializedProperty property = serializedObject.FindProperty(propertyName);
			BGEditorUtility.Horizontal(delegate
			{
				EditorGUILayout.LabelField(labelName, BGStyle.Editor_label, GUILayout.Width(EditorGUIUtility.labelWidth));
				string text = Res.NoValue;
				if (!string.IsNullOrEmpty(property.stringValue))
				{
					BGId id = BGId.Empty;
					try
					{
						id = new BGId(property.stringValue);
					}
					catch
					{
					}
					if (id != BGId.Empty)
					{
						BGEntity entity = meta[id];
						if (entity != null)
						{
							text = entity.Name;
						}
					}
				}
				if (GUILayout.Button(text, BGStyle.CellButton, GUILayout.ExpandWidth(true)))
				{
					BGMetaManagerA.GetManager(meta.GetType()).ChoseObject(meta, delegate(BGEntity entity)
					{
						Change(serializedObject, propertyName, delegate(SerializedProperty p)
						{
							p.stringValue = entity?.Id.ToString();
						});
					});
				}
			});
		}

		public static int FieldValueWidth
		{
			get
			{
				// Space right of the label minus 54 pixels, e.g. view width 400 and label width
				// 150 give 196.
				return (int)(EditorGUIUtility.currentViewWidth - EditorGUIUtility.labelWidth) - 45 - 9;
			}
		}

		public static BGEntityViewContext Context
		{
			get
			{
				// A new context is created on each read.
				return new BGEntityViewContext(BGEntityViewContext.ModeEnum.Editor);
			}
		}

		public static BGFieldViewContext FieldContext
		{
			get
			{
				return new BGFieldViewContext(FieldValueWidth, BGEditorUtility.MinRowHeight);
			}
		}

		public static GUILayoutOption[] LabelOptions
		{
			get
			{
				// The label column is 4 pixels wider than the editor label width, at minimum row
				// height.
				return new GUILayoutOption[2]
				{
					GUILayout.Width(EditorGUIUtility.labelWidth + 4f),
					GUILayout.Height(BGEditorUtility.MinRowHeight)
				};
			}
		}
	}
}
