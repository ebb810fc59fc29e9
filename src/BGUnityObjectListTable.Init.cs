namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGUnityObjectListTable
	{
		//the list's assets, paged: the asset cell (edited like an asset field) and a remove button; "add" appends an empty item
		public BGUnityObjectListTable(BGFieldUnityObjectList field, BGEntity entity) : base(null, null)
		{
			_field = field;
			_entity = entity;
			_manager = new BGUnityObjectListManager(field, entity);
			// The pager counts the whole list, so the page count covers every item and not only
			// the shown page.
			_pager = new BGPager<BGEntity>(() => _manager.Provider().Count);
			// Only the current page of the manager's list is shown as rows.
			Provider = () => _pager.Filter(_manager.Provider());
			OnAdd = () => _manager.New();

			_buttonWidth = 300;
			_button = new Column(field.Name) {GetWidth = () => _buttonWidth, SetWidth = width => _buttonWidth = width, Gui = (row, context) => _manager.Button(context, row)};
			Add(_button);
			// The width equals the minimum row height, so the delete button is as wide as a row is
			// high.
			Add(new ColumnWithButton("", () => BGStyle.ButtonDelete, row => "", _manager.Delete) {GetWidth = () => BGEditorUtility.MinRowHeight, IsServiceColumn = true});
		}
	}
}
