/*
 * Entity-level coloring settings for one meta, keyed by MetaId; Mode decides which inherited
 * sub-model, enum or relation, survives serialization.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;
using Object = System.Object;

namespace BansheeGz.BGDatabase.Editor
{
	[Serializable]
	public class BGColoringModelEntity : BGColoringModelCell, BGColoringWithId
	{
		public enum BGColoringModeEnum
		{
			NoColor,
			//colors set directly by editor
			EnumValueBased,
			SingleRelationBased,
			Code,
			Graph
		}

		public string
			MetaId;

		public BGColoringModeEnum Mode;

		protected override bool IsEnumMode => Mode == BGColoringModeEnum.EnumValueBased;

		protected override bool IsRelationMode => Mode == BGColoringModeEnum.SingleRelationBased;


		public string Id => MetaId;
	}
}
