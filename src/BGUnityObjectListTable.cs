/*
 * Table view over BGEntity rows, bound to one Unity object list field and one entity. Its header
 * draws a pager and passes the add area to a list manager, which Dispose releases.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGUnityObjectListTable : BGTableView<BGEntity>
	{
		private float _buttonWidth;
		private readonly BGFieldUnityObjectList _field;
		private readonly BGEntity _entity;

		private readonly Column _button;
		private readonly BGPager<BGEntity> _pager;
		private readonly BGUnityObjectListManager _manager;

		public BGFieldUnityObjectList Field
		{
			get { return _field; }
		}

		public BGEntity Entity
		{
			get { return _entity; }
		}


		protected override void AdditionalHeader()
		{
			// The copied style keeps the table background and sets one pixel of top and bottom
			// padding, leaving the shared style unchanged.
			BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack)
			{
				padding = new RectOffset(0, 0, 1, 1)
			}, () =>
			{
				_pager.Gui();
				GUILayout.FlexibleSpace();
			});
		}

		public override void Dispose()
		{
			// Releases only the manager. The window calls this before replacing its table and when
			// it is destroyed.
			_manager.Dispose();
		}

		protected override void OnHeaderDraw()
		{
			_manager.ProcessAddArea();
		}
	}
}
