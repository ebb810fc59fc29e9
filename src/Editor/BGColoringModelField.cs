using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Stored inside BGColoringModelFields and keyed by FieldId. An entry whose FieldId does not
	/// parse is dropped on load.
	/// </summary>
	[Serializable]
	public class BGColoringModelField : BGColoringModelCell, BGColoringWithId, ISerializationCallbackReceiver
	{
		public enum BGColoringModeEnum
		{
			NoColor,
			//same color for any value
			SolidColor,
			//colors set directly by editor
			EnumValueBased,
			SingleRelationBased,
			Code,
			Graph
		}

		public BGColoringModeEnum
			Mode;

		//id of field that we are applying settings for
		public string
			FieldId;

		public Color
			Color;

		/// <summary>
		/// These mode checks decide which sub-models survive serialization.
		/// </summary>
		protected override bool IsEnumMode => Mode == BGColoringModeEnum.EnumValueBased;

		protected override bool IsRelationMode => Mode == BGColoringModeEnum.SingleRelationBased;


		public string Id => FieldId;
	}
}
