/*
 * Holds the ordered list of fields for a key, exposed through Fields so the key window can fill it
 * and read it back. Swap reorders two entries in place.
 */
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor {

	/// <summary>
	/// Table with key fields, in order
	/// </summary>
	public partial class BGKeyFieldsTable: BGTableView<BGField> {
		private readonly List<BGField> fields;
		public List<BGField> Fields => fields;

		private float width;

		/// <summary>
		/// Indices out of range are ignored silently, so Swap(0, 3) on three fields does nothing.
		/// </summary>
		private void Swap(int i1, int i2){
			if (i1<0 || i1>=fields.Count || i2<0 || i2>=fields.Count) return;
			
			var f2=fields[i1];
			var f1=fields[i2];
			fields[i2]=f2;
			fields[i1]=f1;

		}

		private partial class FieldSelectList: BGListView<BGField>{
		}
	}
}
