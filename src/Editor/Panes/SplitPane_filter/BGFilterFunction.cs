/*
 * A single filter condition that pairs a field of the root's entity with an operator and hands
 * entity filtering to that operator. The field id and operator live in runtime fields. Unity
 * serialization goes through string copies of them, which OnBeforeSerialize fills in and
 * OnAfterDeserialize turns back into objects. Error checks the entity, field, operator and
 * operator configuration in that order. Name and ToString report its message or a
 * field-and-operator description.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[Serializable]
	public class BGFilterFunction : BGFilterFunctionA, ISerializationCallbackReceiver
	{
		/// <summary>
		/// These string forms of the field id, the operator type's full name and the operator
		/// configuration are the only state that persists; fieldId and _operator are rebuilt from
		/// them after loading.
		/// </summary>
		[SerializeField] private string FieldIdString;
		[SerializeField] private string OperatorType;
		[SerializeField] private String OperatorConfig;


		private BGId fieldId;
		private BGFilterOperatorA _operator;

		public BGId FieldId
		{
			get { return fieldId; }
			set
			{
				if (fieldId == value) return;
				fieldId = value;
			}
		}

		public BGFilterOperatorA Operator
		{
			get { return _operator; }
			set
			{
				if (Equals(_operator, value)) return;
				_operator = value;
			}
		}

		/// <summary>
		/// Looks the field up through the repository by the root's entity id; Root follows Parent
		/// links, so Setup on the group tree must have linked this function first.
		/// </summary>
		public BGField Field => BGRepo.I.GetMeta(Root.MetaId).GetField(FieldId, false);


		public override string Name
		{
			get
			{
				if (Error != null) return "Invalid";
				var field = Root.Meta.GetField(FieldId, false);
				return (field == null ? "Invalid" : field.Name) + " " + (Operator == null ? "No Operator" : Operator.ToString(this));
			}
		}

		public override string Error
		{
			get
			{
				// Cheap emptiness checks come before the repository lookups, so the first missing
				// piece is what gets reported.
				var meta = Root.MetaId;
				if (meta.IsEmpty) return "No entity";
				if (FieldId.IsEmpty) return "No field";
				if (Operator == null) return "No operator";

				var metaObject = BGRepo.I.GetMeta(meta);
				
				if (metaObject == null) return "Can't find Entity:" + meta;

				if (!metaObject.HasField(FieldId)) return "Entity " + metaObject.Name + "doesn't contain field " + FieldId;

				var str = Operator.GetError(this);
				if (str != null) return "Wrong configuration: " + str;

				return null;
			}
		}


		public BGFilterFunction()
		{
		}

		/// <summary>
		/// The operator is built anew from the source operator's type and configuration string
		/// rather than reusing the source's object.
		/// </summary>
		public BGFilterFunction(BGFilterFunction other)
		{
			fieldId = other.fieldId;
			FieldIdString = other.fieldId.ToString();
			
			if (other.Operator != null)
			{
				Operator = BGFilterOperatorA.Create(other.Operator.GetType());
				Operator.ConfigFromString(other.Operator.ConfigToString());
			}
		}

		public List<BGEntity> Filter(List<BGEntity> entities)
		{
			// With no operator this call fails on a null reference, so Error should be null before
			// filtering.
			return Operator.Filter(entities, this);
		}


		public void OnBeforeSerialize()
		{
			FieldIdString = FieldId.ToString();
			if (Operator != null)
			{
				OperatorType = Operator.GetType().FullName;
				OperatorConfig = Operator.ConfigToString();
			}
			else
			{
				// Clearing the type makes OnAfterDeserialize skip operator creation; the old
				// config string stays but is never read.
				OperatorType = null;
			}
		}

		public void OnAfterDeserialize()
		{
			FieldId = new BGId(FieldIdString);
			if (!string.IsNullOrEmpty(OperatorType))
			{
				try
				{
					Operator = BGFilterOperatorA.Create(BGUtil.GetType(OperatorType));
					Operator.ConfigFromString(OperatorConfig);
				}
				catch
				{
				}
			}
		}

		public override string ToString()
		{
			// Field.Name is reached only when Error is null, which already proved the field exists
			// on the entity.
			return Error ?? Field.Name + " " + (Operator == null ? "No Operator" : Operator.ToString(this));
		}
	}
}
