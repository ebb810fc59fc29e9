using System;
using System.Collections.Generic;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.UIElements;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGCalcNodeView : Node
	{

		private readonly BGCalcUnitI unit;
		private readonly BGCalcGraphView graph;

		public BGCalcUnitI Unit => unit;
		public BGCalcGraphView Graph => graph;

		protected virtual string Title => unit.Title;

		/// <summary>
		/// Order matters: the public variable fields go into inputContainer before the input ports,
		/// so they appear above them.
		/// </summary>
		public BGCalcNodeView(BGCalcGraphView graph, BGCalcUnitI unit)
		{
			this.graph = graph;
			this.unit = unit;

			//view info
			UseDefaultStyling();
			title = Title;
			SetPosition(new Rect(unit.Position, Vector2.one));

			//add public variables input field
			AddPublicVars();

			//populate ports
			AddPorts();
			MarkDirtyRepaint();
		}

		protected void AddPorts()
		{
			AddPorts(true, unit.InControls);//control input
			AddPorts(true, unit.InValues);//data input
			AddPorts(false, unit.OutControls);//control output
			AddPorts(false, unit.OutValues);//data output
		}

		protected void AddPublicVars()
		{
			// Only variables whose type supports a default value and that have a label get an
			// input field. A unit with no variables gets none.
			if (unit.GetVars(false) == null || unit.GetVars(false).Count == 0) return;
			for (var i = 0; i < unit.GetVars(false).Count; i++)
			{
				var variable = unit.GetVars(false).Variables[i];
				if(!variable.TypeCode.SupportDefaultValue)continue;
				var label = unit.GetPublicVarLabel(variable.Id);
				if (label == null) continue;
				AddPublicVar(label, variable);
			}
			
		}

		protected void AddPublicVar(string label, BGCalcVarLite variable)
		{

			//wrap
			var wrap = new VisualElement
			{
				style =
				{
					flexDirection = FlexDirection.Row,
					marginLeft = 10,
				},
				
				//set to make it easy to remove
				name = variable.Id.ToString()
			};

			//label field
			var labelField = new Label(label)
			{
				style = {marginTop = 4}
			};
			wrap.Add(labelField);

			//value field
			var valueField = BGCalcTypeCodeControlFactory.Create(variable.TypeCode, variable.Value, value => { variable.Value = value; }, IsDelayed(variable));
			wrap.Add(valueField);
			inputContainer.Add(wrap);
		}


		protected virtual bool IsDelayed(BGCalcVarLite variable) { return false; }

		protected void RemovePublicVar(byte varId)
		{
			// A variable without a field is ignored.
			var wrap = inputContainer.Q(varId.ToString());
			if (wrap == null) return;
			inputContainer.Remove(wrap);
			MarkDirtyRepaint();
		}

		/// <summary>
		/// add all ports with name and layout and everything
		/// </summary>
		protected void AddPorts<T>(bool inbound, List<T> ports) where T : BGCalcPortI
		{
			if (inbound)
				foreach (var port in ports)
					AddInputPort(port);
			else
				foreach (var port in ports)
					AddOutputPort(port);

		}

		/// <summary>
		/// add standard output port and add it to the output container
		/// </summary>
		/// <param name="port">port model</param>
		/// <param name="index"> index to insert to or -1 to insert to the bottom</param>
		public void AddOutputPort<T>(T port, int index=-1) where T : BGCalcPortI
		{
			var res = new BGCalcPortView(this, port);
			if (index < 0) outputContainer.Add(res);
			else outputContainer.Insert(index, res);
		}

		/// <summary>
		/// add standard input port and add it to the input container
		/// </summary>
		/// <param name="port">port model</param>
		/// <param name="index"> index to insert to or -1 to insert to the bottom</param>
		public void AddInputPort<T>(T port, int index=-1) where T : BGCalcPortI
		{
			var res = new BGCalcPortView(this, port);
			if (index < 0) inputContainer.Add(res);
			else inputContainer.Insert(index, res);
		}

		public BGCalcPortView FindPort(Predicate<BGCalcPortView> filter)
		{
			// Inputs are searched before outputs, and only the first match is returned.
			if (FindPort(inputContainer, filter, out var inputPort)) return inputPort;
			if (FindPort(outputContainer, filter, out var outputPort)) return outputPort;
			return null;
		}

		public List<BGCalcPortView> FindPorts(Predicate<BGCalcPortView> filter)
		{
			var list = new List<BGCalcPortView>();
			FindPorts(inputContainer, filter, list);
			FindPorts(outputContainer, filter, list);
			return list;
		}

		static void FindPorts(VisualElement container, Predicate<BGCalcPortView> filter, List<BGCalcPortView> view )
		{
			// Containers may also hold non-port children, such as public variable fields; those
			// are skipped.
			for (var i = 0; i < container.childCount; i++)
			{
				if(!(container[i] is BGCalcPortView portView))continue;
				if ((filter == null || filter(portView))) view.Add(portView);
			}
		}
		static bool FindPort(VisualElement container, Predicate<BGCalcPortView> filter, out BGCalcPortView view)
		{
			//children could be not only Port-s
			for (var i = 0; i < container.childCount; i++)
			{
				if(!(container[i] is BGCalcPortView portView))continue;
				if ((filter == null || filter(portView)))
				{
					view = portView;
					return true;
				}
			}
			view = null;
			return false;
		}

		public override string ToString() { return Unit.Title+"/"+base.ToString(); }

		//free resources
		public virtual void Release() { }
	}
}
