using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	//state. Now it fills up: tabs and structure selections
	[System.Serializable]
	public class BGRepoGuiState
	{
		public int ActiveTab;

		#region Database State

		public string DatabaseCurrentMetaId;
		public string DatabaseFilter;

		public int DatabasePage;

		public string DatabaseCurrentEntityId;

		/// <summary>
		/// One entry per open nested table: its meta, page and owner entity.
		/// </summary>
		[System.Serializable] public class NestedTableInfo
		{
			public string MetaId;
			public int Page;
			public string OwnerId;
		}
		public NestedTableInfo[] Nested;

		#endregion

		#region NRelation State

		public string RRelationId;
		public string RRelationTopMetaId;
		public string RRelationMetaId;
		public string RRelationOwnerMetaId;
		public string RRelationOwnerEntityId;
		#endregion

		#region Config State

		public string ConfigCurrentMetaId;

		#endregion

		#region Merge State

		public int MergePage;

		#endregion

		#region Sync State

		public string SyncCurrentId;
		#endregion

		#region Datasource State

		public string DatasourceCurrentMetaId;
		#endregion

		#region Jobs State

		public bool JobsSelected;

		#endregion

		#region Addon State

		public string AddonCurrent;

		public string SettingsCurrent;

		#endregion

		/// <summary>
		/// Returns BGId.Empty for any string the BGId constructor rejects, including null or
		/// malformed ids from stale state, instead of throwing.
		/// </summary>
		public BGId GetId(string stringId)
		{
			var del = BGId.Empty;
			try
			{
				del = new BGId(stringId);
			}
			catch
			{
				// ignored
			}

			return del;
		}

		///  <summary>
		///  interface used to populated BGRepoGuiState, when it is saved, and the other one used to populate concrete gui with
		///  state stored in BGRepoGuiState, when it is loaded
		/// </summary>
		public interface Statable
		{
			void To(BGRepoGuiState state);
			void From(BGRepoGuiState state);
		}
	}
}
