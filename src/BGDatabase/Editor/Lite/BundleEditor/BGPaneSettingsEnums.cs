/*
 * Builds the enum settings pane: a top row with a label, a link button and a help box, then a
 * compact tabbed view, then a fixed bottom spacer. The first tab edits a list of old-to-new enum
 * type name pairs, and the second lists the enum fields of the loaded repository, either one row
 * per field or grouped by enum type. The mapping lives as JSON in BGEditorPrefs.EnumsMap.
 * MappingTable edits one deserialized copy and writes the whole copy back through the EnumsMap
 * setter after each cell edit or row deletion.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGPaneSettingsEnums : BGVerticalPane, BGSettingsViewI
	{
        public const string PaneName = "Enumerations";

        /// <summary>
        /// Chooses which table FieldsLayout draws; it is not stored, so each new pane starts
        /// ungrouped.
        /// </summary>
        private bool _groupByEnumType;

        public int Order => 20;
        public string Name => va.apa.sK();

		public BGPaneSettingsEnums()
        {
            UseScrollView = true;

            //--- Top
            Add(new BGView.DefaultView(TopLayout));

            // The tables are created once per pane and captured by the local layout functions, so
            // column widths and mapping data persist between GUI passes.
            var fieldsTable = new EnumFieldsTable();
            var enumTypesTable = new EnumTypesTable();
            var mappingTable = new MappingTable();

            // Labels pair with views by position: the first label opens MappingLayout, the second
            // FieldsLayout.
            var tabbedView = new BGTabbedViewCompact(new[] {va.apa.sk(), va.apa.sL()}, 
	            new BGView[] {new BGView.DefaultView(MappingLayout), new BGView.DefaultView(FieldsLayout),}){ExpandHeight = true};

            Add(tabbedView);

            //--- bottom
            Add(new BGView.DefaultView(BottomLayout));

            void BottomLayout()
            {
	            GUILayout.Space(44);
            }

            void TopLayout()
            {
	            BGEditorUtility.Horizontal(() =>
	                                       {
		                                       GUILayout.Label(va.apa.uf(), BGStyle.Attention, GUILayout.Height(BGEditorUtility.MinRowHeight));
		                                       if (GUILayout.Button(new GUIContent(va.apa.uG(), va.apa.ug()), BGStyle.Button)) 
			                                       Application.OpenURL(va.apa.uH());
		                                       GUILayout.FlexibleSpace();
	                                       });
	            BGEditorUtility.HelpBox(va.apa.uF(), MessageType.Info);
            }

            void MappingLayout()
            {
	            BGEditorUtility.Horizontal(BGStyle.TableBack, () =>
	                                                         {
		                                                         if (BGEditorUtility.Button(new GUIContent(va.apa.pO(), va.apa.uh()), 0))
			                                                         Application.OpenURL(va.apa.uI());

		                                                         // The reset button is disabled only when a list
		                                                         // exists and is empty; if Data or items is null, the
		                                                         // comparison is null == 0, which is false, so the
		                                                         // button stays enabled.
		                                                         using (BGUsingEditor.DisableGUI(mappingTable.Data?.items?.Count == 0))
		                                                         {
			                                                         BGEditorUtility.Label(va.apa.ui());
			                                                         if (BGEditorUtility.Button(va.apa.uJ(), 0))
			                                                         {
				                                                         // The same new object goes to prefs and to the
				                                                         // table, so later edits in the table persist against
				                                                         // the reset data.
				                                                         var data = new MappingData();
				                                                         EnumsMap = data;
				                                                         mappingTable.Data = data;
			                                                         }
		                                                         }

		                                                         if (BGEditorUtility.Button(va.apa.MS(), 0))
			                                                         BGRepoWindow.Instance.Reload();
		                                                         GUILayout.FlexibleSpace();
	                                                         });
	            mappingTable.Gui();
            }

            void FieldsLayout()
            {
	            // Both field tables read BGRepo.I, so they are skipped while the repository is not
	            // Ok.
	            if (!BGRepo.Ok)
	            {
		            BGEditorUtility.HelpBox(va.apa.sv(), MessageType.Error);
		            return;
	            }

	            BGEditorUtility.Toggle(va.apa.uj(), _groupByEnumType, b => _groupByEnumType = b);
	            if (_groupByEnumType) enumTypesTable.Gui();
	            else fieldsTable.Gui();
            }
        }

        /// <summary>
        /// Each read deserializes a fresh object, and empty or missing JSON gives an empty list;
        /// edits to a returned object persist only after it is assigned back. Setting null stores
        /// null.
        /// </summary>
        internal static MappingData EnumsMap
        {
            get
            {
                var json = BGEditorPrefs.EnumsMap;
                return string.IsNullOrEmpty(json) ? new MappingData() : JsonUtility.FromJson<MappingData>(json);
            }
            
            private set => BGEditorPrefs.EnumsMap = value == null ? null : JsonUtility.ToJson(value);
        }

        /// <summary>
        /// Serializable with public fields so JsonUtility can write and read the list and both
        /// strings.
        /// </summary>
        [System.Serializable]
        internal class MappingData
        {
	        public List<MappingItem> items = new List<MappingItem>();
        }
        
        [System.Serializable]
        internal class MappingItem
        {
	        public string OldType;
	        public string NewType;
        }

        private class MappingTable : BGTableView<MappingItem>
		{
			private MappingData _data;

			public MappingData Data
			{
				get => _data;
				set => _data = value;
			}
            private float _oldTypeWidth = 200;
            private float _newTypeWidth = 200;
            /// <summary>
            /// Loads the mapping once at construction; Provider returns the live items list, so
            /// added and removed rows show immediately.
            /// </summary>
            public MappingTable() : base(null, null)
            {
                Data = EnumsMap;
                Provider = () => Data.items;

                // The blank row reaches prefs with the next cell edit or deletion, since only
                // those handlers write EnumsMap.
                OnAdd = () => {Data.items.Add(new MappingItem());};

                Add(new ColumnString(va.apa.ub(), m => m.OldType, (m,v) => {m.OldType = v; EnumsMap = Data;}){GetWidth = () => _oldTypeWidth, SetWidth = v => _oldTypeWidth = v});
                // Each string column is followed by a TypeCheckColumn that checks the same value.
                Add(new TypeCheckColumn(va.apa.uC(), m => m.OldType));
                Add(new ColumnString(va.apa.uc(), m => m.NewType, (m,v) => {m.NewType = v; EnumsMap = Data;}){GetWidth = () => _newTypeWidth, SetWidth = v => _newTypeWidth = v});
                Add(new TypeCheckColumn(va.apa.uD(), m => m.NewType));
                
                Add(new ColumnWithButton(va.apa.u(), () => BGStyle.ButtonDelete, m => va.apa.K(),
	                m =>
	                {
		                // Removes by the table's CurrentRow index rather than by the row argument
		                // m, then saves the whole list.
		                Data.items.RemoveAt(CurrentRow);
		                EnumsMap = Data;
	                }){IsServiceColumn = true, GetWidth = ()=> BGEditorUtility.MinRowHeight});
            }
        }

        private class TypeCheckColumn : BGTableView<MappingItem>.Column
        {
	        private readonly System.Func<MappingItem, string> _valueGetter;

	        public TypeCheckColumn(string name, System.Func<MappingItem, string> value) : base(name)
	        {
		        this.UseGuiMethod = true;
		        _valueGetter = value;
		        this.GetWidth = () => 80;
	        }

	        /// <summary>
	        /// Chooses one message: an empty value gives one error, a name BGUtil.GetType cannot
	        /// resolve gives another, and a resolved non-enum type gives a third. For example,
	        /// "System.String" resolves but is not an enum, so the third error is shown in red.
	        /// Only a resolved enum gets the normal label.
	        /// </summary>
	        public override void OnGui(MappingItem row, BGFieldViewContext context)
	        {
		        var val = _valueGetter(row);
		        string error = null;
		        if (string.IsNullOrEmpty(val)) error = va.apa.ud();
		        else
		        {
			        var type = BGUtil.GetType(val);
			        if (type == null) error = va.apa.uE();
			        else if (!type.IsEnum) error = va.apa.ue();
		        }

		        if (error == null) GUILayout.Label(va.apa.qE(), BGStyle.CellLB, context.Options);
		        else GUILayout.Label(error, new GUIStyle(BGStyle.CellLB) {normal = {textColor = Color.red}}, context.Options);
	        }
        }

        /// <summary>
        /// Read-only listing: both columns pass a null setter. Provider rebuilds the rows on each
        /// call from every field of every meta that implements BGFieldEnumI.
        /// </summary>
        private class EnumFieldsTable : BGTableView<System.Tuple<string, string>>
		{
			private float _fieldWidth = 200;
			private float _typeWidth = 200;
			public EnumFieldsTable() : base(null, null)
            {
                Provider = () =>
                                       {
                                           var result = new List<System.Tuple<string, string>>();
                                           BGRepo.I.ForEachMeta(m => m.ForEachField(f =>
                                                                {
													                if (!(f is BGFieldEnumI enumFieldAbstract)) return;
													                // An unresolved type falls back to the stored
													                // EnumTypeName wrapped between two text pieces, so
													                // the row still names the type.
													                result.Add(new System.Tuple<string, string>(f.FullName, enumFieldAbstract.EnumTypeNullable != null ? enumFieldAbstract.EnumType.FullName : va.apa.Ve() + enumFieldAbstract.EnumTypeName + va.apa.VF()));
                                                                }));
                                           return result;
                                       };
                Add(new ColumnString(va.apa.DN(), f => f.Item1, null) { GetWidth = () => _fieldWidth, SetWidth = v => _fieldWidth = v });
                Add(new ColumnString(va.apa.Pg(), f => f.Item2, null) { GetWidth = () => _typeWidth, SetWidth = v => _typeWidth = v });
            }
        }

        /// <summary>
        /// Groups enum fields by type: one row per type key, with the names of all its fields
        /// joined into one string.
        /// </summary>
        private class EnumTypesTable : BGTableView<System.Tuple<string, string>>
        {
            private float _fieldsWidth = 200;
            private float _typeWidth = 200;
            public EnumTypesTable() : base(null, null)
            {
                Provider = () =>
                                       {
                                           var map = new Dictionary<string, string>();

                                           BGRepo.I.ForEachMeta(m => m.ForEachField(f =>
                                                                {
													                if (!(f is BGFieldEnumI enumFieldAbstract)) return;
													                var typeKey = enumFieldAbstract.EnumTypeNullable != null ? enumFieldAbstract.EnumType.FullName : va.apa.Ve() + enumFieldAbstract.EnumTypeName + va.apa.VF();
																	// Example: fields A.x and B.y share type T, so T
																	// first maps to "A.x", then to "A.x" + separator +
																	// "B.y".
																	if (!map.TryGetValue(typeKey, out var result)) map.Add(typeKey, f.FullName);
													                else map[typeKey] = result + va.apa.cS() + f.FullName;
                                                                }));
                                           
                                           var keyValuePairs = new List<System.Tuple<string, string>>();
                                           foreach (var keyValuePair in map) keyValuePairs.Add(new System.Tuple<string, string>(keyValuePair.Key, keyValuePair.Value));
                                           return keyValuePairs;
                                       };
                // Columns are in reverse order to EnumFieldsTable, with the type first and its
                // fields after it.
                Add(new ColumnString(va.apa.Pg(), f => f.Item1, null) { GetWidth = () => _typeWidth, SetWidth = v => _typeWidth = v });
                Add(new ColumnString(va.apa.Dn(), f => f.Item2, null) { GetWidth = () => _fieldsWidth, SetWidth = v => _fieldsWidth = v });
            }
        }
    }
}
