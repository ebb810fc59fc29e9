using System;
using BansheeGz.BGDatabase;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Base class for copy-paste processors
	/// </summary>
	public abstract class BGCopyPasteProcessorA:BGCopyPasteProcessorI
	{
		

		/// <summary>
		/// should we process that type of fields at all?
		/// </summary>
		public abstract bool IsSupported(BGField field);

		/// <summary>
		/// Make a copy of the field
		/// </summary>
		public abstract void Copy(BGField fromField, BGEntity entity);

		/// <summary>
		/// Paste stored copy to the field
		/// </summary>
		public abstract void Paste(BGField toField, BGEntity entity);

		/// <summary>
		/// Clear field value
		/// </summary>
		public abstract void Clear(BGField fromField, BGEntity entity);

		/// <summary>
		/// System fields always throw, so they can never be pasted.
		/// </summary>
		protected static void ThrowIfSystem(BGField field)
		{
			if (field.System) throw new Exception(Warnings.error0); //system can't be pasted
		}

		/// <summary>
		/// This always throws. The field argument is not used.
		/// </summary>
		protected static void ThrowIncompatible(BGField field)
		{
			throw new Exception(Warnings.error1); //incompatible column
		}

		/// <summary>
		/// Walks the base class chain and compares open generic definitions. For example, a class
		/// derived from List&lt;int&gt; matches typeof(List&lt;&gt;). Interfaces are not checked. A
		/// null type returns false.
		/// </summary>
		protected static bool IsSubclassOfGeneric(Type genericType, Type typeToCheck)
		{
			while (typeToCheck != null && typeToCheck != typeof(object))
			{
				var current = typeToCheck.IsGenericType ? typeToCheck.GetGenericTypeDefinition() : typeToCheck;
				if (genericType == current) return true;
				typeToCheck = typeToCheck.BaseType;
			}
			return false;
		}
	}
}
