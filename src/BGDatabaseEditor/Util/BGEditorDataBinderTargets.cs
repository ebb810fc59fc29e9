/*
 * Builds the list of members on a GameObject's components that can receive a value of a chosen
 * type, and shows that list as strings or as a context menu. Update stores the selection state,
 * clears the list, puts a null placeholder at index 0, then reflects over each component through
 * operations. operations adds assignable fields and settable properties through add, and goes one
 * level into other members, recording the route as a path. add selects the entry that matches the
 * stored component, field and path. IsException drops members by rules keyed on Transform,
 * GameObject and a fixed filter list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGEditorDataBinderTargets
	{
		/// <summary>
		/// One bindable member: the root component, an optional route of intermediate members in
		/// Path, the final member name in Field, and flags for kind and visibility.
		/// </summary>
		public class TargetOption
		{
			public Component Component;

			public string Field;

			/// <summary>
			/// Intermediate members walked from Component to reach Field; null and empty both mean
			/// Field sits directly on the component.
			/// </summary>
			public List <BGDataBinderGoA.PathItem> Path;

			public bool IsProperty;

			public bool IsPublic;

			
			/// <summary>
			/// IsPublic is not compared; a null Path and an empty Path count as equal, and
			/// otherwise items are compared in order with PathItem.Equals.
			/// </summary>
			protected bool Equals(TargetOption other)
			{
				if (!(Equals(Component, other.Component) && string.Equals(Field, other.Field) && IsProperty == other.IsProperty)) return false;

				var firstEmpty = Path == null || Path.Count == 0;
				var secondEmpty = other.Path == null || other.Path.Count == 0;
				
				if(firstEmpty && secondEmpty) return true;//equal
				if(firstEmpty || secondEmpty) return false;//not equal
				if(Path.Count != other.Path.Count) return false;	
				
				for (int i = 0; i < Path.Count; i++)
				{
					if (!Path[i].Equals(other.Path[i])) return false;
				}
				return true;
				
			}

			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj)) return false;
				if (ReferenceEquals(this, obj)) return true;
				if (obj.GetType() != GetType()) return false;
				return Equals((TargetOption) obj);
			}

			/// <summary>
			/// Path and IsPublic are left out of the hash, so options that differ only in path
			/// collide, which still agrees with Equals.
			/// </summary>
			public override int GetHashCode()
			{
				unchecked
				{
					var hashCode = (Component != null ? Component.GetHashCode() : 0);
					hashCode = (hashCode*397) ^ (Field != null ? Field.GetHashCode() : 0);
					hashCode = (hashCode*397) ^ IsProperty.GetHashCode();
					return hashCode;
				}
			}

			/// <summary>
			/// Static object.Equals handles a null on either side before calling the overridden
			/// Equals.
			/// </summary>
			public static bool operator ==(TargetOption left, TargetOption right)
			{
				return Equals(left, right);
			}

			public static bool operator !=(TargetOption left, TargetOption right)
			{
				return !Equals(left, right);
			}

			public override string ToString()
			{
				return ToString(true);
			}

			/// <summary>
			/// Detail flags are gathered in the order property, private, recommended and put in
			/// front of FullPath; the recommended flag is added even when includeDetails is false.
			/// </summary>
			public string ToString(bool includeDetails)
			{
				var result = FullPath;

				var details = BGConsts.EMPTY;
				
				if (includeDetails)
				{
					AddDetail(ref details, IsProperty, BGConsts.EDITOR_TEXT_PROPERTY);
					AddDetail(ref details, !IsPublic, BGConsts.EDITOR_TEXT_PRIVATE);
				}
			
				AddDetail(ref details, IsRecommended, BGConsts.EDITOR_TEXT_RECOMMENDED);
				
				if (!string.IsNullOrEmpty(details)) result = details + BGConsts.EDITOR_TEXT_DETAILS_RIGHT + result;

				return result;
			}

			/// <summary>
			/// The first detail opens with the left marker, and each later one is joined with ", ".
			/// </summary>
			private void AddDetail(ref string prefix, bool include, string detail)
			{
				if (!include) return;

				if (prefix.Length == 0)
				{
					prefix = BGConsts.EDITOR_TEXT_DETAILS_LEFT;
				}
				else
				{
					prefix += ", ";
				}

				prefix += detail;
			}

			/// <summary>
			/// Matched by FullName, so entries in the recommended list must use the
			/// namespace-qualified type name.
			/// </summary>
			public bool IsRecommended
			{
				get { return recommended.Contains(FullName); }
			}

			/// <summary>
			/// Example: component type A.B, Path [x], Field y gives "A.B.x.y", while FullPath gives
			/// "B.x.y" because it uses the short type name.
			/// </summary>
			public string FullName
			{
				get
				{
					if (Component == null || string.IsNullOrEmpty(Field)) return BGConsts.EDITOR_TEXT_DASH;

					var result = Component.GetType().FullName;

					if (Path != null && Path.Count > 0)
					{
						foreach (var item in Path)
						{
							result += "." + item.Field;
						}
					}

					result += "." + Field;

					return result;
				}
			}

			public string FullPath
			{
				get
				{
					if (Component == null || string.IsNullOrEmpty(Field)) return BGConsts.EDITOR_TEXT_DASH;

					var result = Component.GetType().Name;

					if (Path != null && Path.Count > 0)
					{
						foreach (var item in Path)
						{
							result += "." + item.Field;
						}
					}

					result += "." + Field;

					return result;
				}
			}
		}

		/// <summary>
		/// The setter does no range check; CurrentOption returns null for an out-of-range index.
		/// </summary>
		public int TargetIndex
		{
			get { return targetIndex; }
			set { targetIndex = value; }
		}

		public List<TargetOption> TargetOptions
		{
			get { return options; }
		}

		public TargetOption CurrentOption
		{
			// Index 0 holds the null placeholder, so null is also returned when nothing is
			// selected.
			get { return targetIndex < 0 || targetIndex >= options.Count ? null : options[targetIndex]; }
		}

		public int Count
		{
			get { return options.Count; }
		}

		public TargetOption this[int index]
		{
			get { return options[index]; }
		}

		//------------------------

		private static readonly HashSet<string> transformAllowed = new HashSet<string>
		{
			BGConsts.EDITOR_TEXT_FIELD_TEXT,
			BGConsts.EDITOR_TEXT_FIELD_ADDED_SUPPORTED,
			BGConsts.EDITOR_TEXT_FIELD_ADDED_RECENTLY,
			BGConsts.EDITOR_TEXT_FIELD_ADDED_POPULARITY,
			BGConsts.EDITOR_TEXT_FIELD_ASSETS_LIST,
			BGConsts.EDITOR_TEXT_FIELD_ASSET_SIZE,
			BGConsts.EDITOR_TEXT_FIELD_CONTENT_GRADE,
			BGConsts.EDITOR_TEXT_FIELD_CONTENT_RATING,
			BGConsts.EDITOR_TEXT_FIELD_DATABASES_LIST,
			BGConsts.EDITOR_TEXT_FIELD_DATABASE_SIZE,
			BGConsts.EDITOR_TEXT_FIELD_DESCRIPTION,
			BGConsts.EDITOR_TEXT_FIELD_INSTALL_COUNT,
			BGConsts.EDITOR_TEXT_FIELD_INSTALLED_VERSION,
			BGConsts.EDITOR_TEXT_FIELD_ISAPPROVED,
			BGConsts.EDITOR_TEXT_FIELD_ISLOCKED,
			BGConsts.EDITOR_TEXT_FIELD_LAST_VERSION
		};

		private static readonly List<string> recommended = new List<string>
		{
			BGConsts.EDITOR_TEXT_FIELD_BGCOLOR, 
			BGConsts.EDITOR_TEXT_FIELD_BGCOLOR_REF, 
			BGConsts.EDITOR_TEXT_FIELD_COLOR, 
			BGConsts.EDITOR_TEXT_FIELD_COLOR_REF, 
			BGConsts.EDITOR_TEXT_FIELD_PARENTCOLOR, 
			BGConsts.EDITOR_TEXT_FIELD_PARENTCOLOR_REF,
			BGConsts.EDITOR_TEXT_FIELD_PLACEHOLDERCOLOR, 
			BGConsts.EDITOR_TEXT_FIELD_PLACEHOLDERCOLOR_REF
		};

		/// <summary>
		/// operations increments iteration before this check, so the top call passes at 1 and a
		/// nested call fails at 2, giving paths of at most one item.
		/// </summary>
		protected const int MaxRecursion = 1;

		/// <summary>
		/// Pairs a member type with a member name; equality uses both, so exceptions.Contains
		/// matches on type and name together.
		/// </summary>
		private class Filter
		{
			private readonly Type type;

			private readonly string name;

			public Filter(Type type, string name)
			{
				this.type = type;
				this.name = name;
			}

			protected bool Equals(Filter other)
			{
				return Equals(type, other.type) && string.Equals(name, other.name);
			}

			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj)) return false;
				if (ReferenceEquals(this, obj)) return true;
				if (obj.GetType() != GetType()) return false;
				return Equals((Filter) obj);
			}

			public override int GetHashCode()
			{
				unchecked
				{
					return ((type != null ? type.GetHashCode() : 0)*397) ^ (name != null ? name.GetHashCode() : 0);
				}
			}

			public static bool operator ==(Filter left, Filter right)
			{
				return Equals(left, right);
			}

			public static bool operator !=(Filter left, Filter right)
			{
				return !Equals(left, right);
			}
		}

		//------------------------
		private static readonly List<Filter> exceptions =
			new List<Filter>
			{
				new Filter(typeof (Transform), BGConsts.EDITOR_TEXT_FIELD_GAMEOBJECT),

				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_ANIMATION),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_AUDIO),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_CAMERA),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_COLLIDER),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_COLLIDER2D),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_LIGHT),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_NETWORK_VIEW),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_NETWORK_VIEW),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_PARTICLE_SYS),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_PARTICLE_SYS),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_REND),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_REND),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_RIGID_BODY),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_RIGID_BODY),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_TRANSFORM),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_TRANSFORM),
				new Filter(typeof (Component), BGConsts.EDITOR_TEXT_FIELD_CONSTANT_FORCE),

				new Filter(typeof (GameObject), BGConsts.EDITOR_TEXT_FIELD_TRANSFORM),
				
				new Filter(typeof (string), BGConsts.EDITOR_TEXT_FIELD_TEXT),
				new Filter(typeof (string), BGConsts.EDITOR_TEXT_FIELD_NAME)
			};

		//-----------------------
		private readonly List<TargetOption> options = new List <TargetOption>();

		private Type currentType;

		private int targetIndex;

		private GameObject currentGo;

		private Component currentComponent;

		private string currentField;

		private List <BGDataBinderGoA.PathItem> currentPath;

		/// <summary>
		/// Replaced on every Update call; it picks the BindingFlags and whether non-public setters
		/// count.
		/// </summary>
		private bool includePrivate = true;

		/// <summary>
		/// Rebuilds options from scratch on every call, so the list and targetIndex are valid only
		/// after the latest call.
		/// </summary>
		public void Update(GameObject go, Type targetType, bool includePrivate, Component currentComponent,
			string currentField, List <BGDataBinderGoA.PathItem> currentPath)
		{
			currentGo = go;
			currentType = targetType;
			this.includePrivate = includePrivate;
			this.currentComponent = currentComponent;
			this.currentField = currentField;
			this.currentPath = currentPath;

			// Resetting to 0 selects the placeholder unless add later finds the stored member.
			options.Clear();
			targetIndex = 0;
			options.Add(null);

			//not configured yet
			if (currentType == null || currentGo == null) return;

			//add all available options
			var count = 0;

			// Null entries and BGDataBinderGoA components are skipped below, so the binder never
			// lists its own members.
			var components = currentGo.GetComponents<Component>();
			foreach (var component in components)
			{
				
				if (component == null || component is BGDataBinderGoA) continue;

				operations(ref count, 0, component, component.GetType(), null);

			}
		}

		/// <summary>
		/// Scans the fields, then the properties, of type; nested calls pass the member's type but
		/// keep the root component.
		/// </summary>
		private void operations(ref int count, int iteration, Component component, Type type, List <BGDataBinderGoA.PathItem> path)
		{
			count++;

			iteration++;

			// Without includePrivate only public instance members are found.
			var flags = includePrivate
				? BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public
				: BindingFlags.Instance | BindingFlags.Public;

			//------ fields
			var i = type.GetFields(flags);
			var enumerator = i.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var fieldInfo = (FieldInfo) enumerator.Current;
				var fieldType = fieldInfo.FieldType;

				// The type passed in is the one being scanned, which is a member's type in nested
				// calls, not necessarily the component's.
				if (IsException(component, type, fieldInfo.Name, fieldType))
				{
					continue;
				}

				// An assignable field becomes a target; any other field is a candidate for one
				// level of descent.
				if (IsAssignable(fieldType))
				{
					add(component, fieldInfo.Name, path, fieldInfo.IsPublic, false);
				}
				else
				{
					if (iteration<= MaxRecursion)
					{
						//add new node to path
						var subPath = path == null ? new List<BGDataBinderGoA.PathItem>() : new List<BGDataBinderGoA.PathItem>(path);
						subPath.Add(new BGDataBinderGoA.PathItem {Field = fieldInfo.Name});

						operations(ref count, iteration, component, fieldType, subPath);
					}
				}
			}

			//------------ properties

			var j = type.GetProperties(flags);
			enumerator = j.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var propertyInfo = (PropertyInfo) enumerator.Current;
				var fieldType = propertyInfo.PropertyType;

				if (IsException(component, type, propertyInfo.Name, fieldType))
				{
					continue;
				}

				var isAssignable = IsAssignable(fieldType);
				// A property is a target only with a setter, and a non-public setter counts when
				// includePrivate is set.
				var settMethod = propertyInfo.GetSetMethod(includePrivate);
				if (isAssignable && settMethod != null)
				{
					add(component, propertyInfo.Name, path, settMethod.IsPublic, true);
				}
				else
				{
					// The parameterless GetGetMethod returns only a public getter, so descent
					// happens only through public getters.
					var getMethod = propertyInfo.GetGetMethod();
					if (getMethod == null) continue;

					if (iteration <= MaxRecursion)
					{
						//add new node to path
						var subPath = path == null ? new List<BGDataBinderGoA.PathItem>() : new List<BGDataBinderGoA.PathItem>(path);
						subPath.Add(new BGDataBinderGoA.PathItem {Field = propertyInfo.Name, IsProperty = true});

						operations(ref count, iteration, component, fieldType, subPath);
					}
				}
			}
		}

		/// <summary>
		/// The path list is stored by reference, so all options found under the same nested member
		/// share one list.
		/// </summary>
		private void add(Component component, string field, List <BGDataBinderGoA.PathItem> path, bool isPublic, bool isProperty)
		{
			var targetOption = new TargetOption
			{
				Component = component,
				Field = field,
				Path = path,
				IsPublic = isPublic,
				IsProperty = isProperty
			};

			options.Add(targetOption);

			// When several options match, the last one added stays selected because targetIndex is
			// overwritten.
			if (!Equals(targetOption)) return;

			targetIndex = options.Count - 1;
		}

		/// <summary>
		/// Unlike TargetOption.Equals, IsProperty is ignored; path items are compared with
		/// object.Equals.
		/// </summary>
		private bool Equals(TargetOption option)
		{
			if (!Equals(currentComponent, option.Component) || !string.Equals(currentField, option.Field))
				return false;

			var firstEmpty = currentPath == null || currentPath.Count == 0;
			var secondEmtpy = option.Path == null || option.Path.Count == 0;

			if (firstEmpty && secondEmtpy) return true;
			if (firstEmpty || secondEmtpy) return false;

			if (currentPath.Count != option.Path.Count) return false;

			for (var i = 0; i < currentPath.Count; i++)
			{
				var first = currentPath[i];
				var second = option.Path[i];
				if (!Equals(first, second)) return false;
			}

			return true;
		}

		/// <summary>
		/// The rules apply in order. A Transform root keeps only the names in transformAllowed, at
		/// any depth. A GameObject type keeps only the name member. The name member is dropped on
		/// other UnityEngine.Object types. On Component types, the type and name pairs in
		/// exceptions are dropped.
		/// </summary>
		protected static bool IsException(Component component, Type type, string name, Type propertyType)
		{
			//transform exception
			if (component is Transform)
			{
				return !transformAllowed.Contains(name);
			}

			//game object exception
			if (type == typeof (GameObject))
			{
				return !BGConsts.EDITOR_TEXT_FIELD_NAME.Equals(name);
			}

			//Component exception
			if (BGConsts.EDITOR_TEXT_FIELD_NAME.Equals(name) && typeof (Object).IsAssignableFrom(type))
			{
				return true;
			}

			return typeof (Component).IsAssignableFrom(type) && exceptions.Contains(new Filter(propertyType, name));
		}

		/// <summary>
		/// Checks against the target type stored by Update through BGUtil.IsAssignable.
		/// </summary>
		protected bool IsAssignable(Type fieldType)
		{
			return BGUtil.IsAssignable(fieldType, currentType);
		}

		/// <summary>
		/// The array stays aligned with options, with a dash for the placeholder, so targetIndex
		/// can index it directly.
		/// </summary>
		public string[] ToStringArray(bool includeDetails)
		{
			return options.ConvertAll(i => i == null ? BGConsts.EDITOR_TEXT_DASH : i.ToString(includeDetails)).ToArray();
		}

		/// <summary>
		/// The menu is built in two passes: the placeholder and recommended options come first with
		/// a suffix, then all others; the entry at targetIndex is shown checked.
		/// </summary>
		public void ShowAsDropDownMenu(Action<TargetOption> action)
		{
			var menu = new GenericMenu();

			for (var index = 0; index < options.Count; index++)
			{
				var option = options[index];
				if (option == null)
				{
					// Choosing the placeholder calls action with null.
					menu.AddItem(new GUIContent(BGConsts.EDITOR_TEXT_DASH), targetIndex == index, i => action(null),
						null);
				}
				else if (option.IsRecommended)
				{
					menu.AddItem(new GUIContent(option.FullPath + BGConsts.EDITOR_TEXT_MENU_RECOMMENDED), targetIndex == index,
						i => action((TargetOption) i), option);
				}
			}

			for (int index = 0; index < options.Count; index++)
			{
				var option = options[index];
				var current = targetIndex == index;

				if (option == null || option.IsRecommended) continue;

				// Turning dots into slashes makes GenericMenu build a submenu per type and path
				// step.
				menu.AddItem(new GUIContent(option.FullPath.Replace('.', '/')), current, i => action((TargetOption) i),
					option);
			}

			menu.ShowAsContext();
		}
	}
}
