/*
 * Shared behaviour of all ports: each port records its unit, id, name and type code, and keeps a
 * list of the ports it is linked to. Whether a port is an input, a single end or a control port
 * all follows from the PortType its subclass reports. Connect checks the pair with CanConnectTo
 * unless told to skip the check, clears the old links of the single end, adds each port to the
 * other's list and reports the change through the unit's FireChange. Disconnect undoes both sides,
 * and DisconnectAll removes every link, for example when a unit removes the port.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    internal abstract class BGCalcPortA : BGCalcPortI
    {
        /// <summary>
        /// Connect and Disconnect update this list and the other port's list together, so a link is
        /// seen from both ends.
        /// </summary>
        private readonly List<BGCalcPortI> connectedPorts = new List<BGCalcPortI>();

        protected BGCalcPortA(BGCalcUnitA unit, string id, string name, BGCalcTypeCode typeCode)
        {
            UnitA = unit;
            Id = id;
            Name = name;
            TypeCode = typeCode;
        }

        public string Id { get; }

        public string Name { get; }

        public abstract BGCalcPortTypeEnum PortType { get; }

        public BGCalcTypeCode TypeCode { get; }

        public Type Type
        {
            get { return TypeCode.Type; }
        }

        public BGCalcUnitI Unit
        {
            get { return UnitA; }
        }

        public bool IsInput
        {
            get { return PortType == BGCalcPortTypeEnum.InControl || PortType == BGCalcPortTypeEnum.InValue; }
        }

        public bool IsSingle
        {
            get { return PortType == BGCalcPortTypeEnum.InValue || PortType == BGCalcPortTypeEnum.OutControl; }
        }

        public bool IsConnected
        {
            get { return connectedPorts.Count > 0; }
        }

        public List<BGCalcPortI> ConnectedPorts
        {
            get { return connectedPorts; }
        }

        public BGCalcPortI ConnectedPort
        {
            get { return connectedPorts.Count == 0 ? null : connectedPorts[0]; }
        }

        internal BGCalcUnitA UnitA { get; }

        private bool IsControl
        {
            get { return PortType == BGCalcPortTypeEnum.InControl || PortType == BGCalcPortTypeEnum.OutControl; }
        }

        public bool CanConnectTo(BGCalcPortI port)
        {
            // Rejects ports of another implementation, ports on the same unit, two inputs or two
            // outputs, and a control port paired with a value port.
            if (!(port is BGCalcPortA other) || other.UnitA == UnitA || other.IsInput == IsInput || other.IsControl != IsControl) return false;
            if (IsControl) return true;
            // Value links must convert from the output's type to the input's: an int output can
            // feed a float input because both are numbers, but a string output cannot feed an int
            // input.
            return IsInput ? BGCalcTypeCode.CanConvert(other.Type, Type) : BGCalcTypeCode.CanConvert(Type, other.Type);
        }

        public void Connect(BGCalcPortI port, bool skipCheck = false)
        {
            var other = (BGCalcPortA)port;
            // A link that already exists is ignored before any check is made or any change is
            // reported.
            if (connectedPorts.Contains(other)) return;
            if (!skipCheck && !CanConnectTo(other)) throw new BGException("Port {0} can not be linked to port {1}", this, other);
            // Of each pair exactly one end is single (the value input, or the control output), so
            // linking a second output to a value input first drops that input's earlier link.
            var single = IsSingle ? this : other;
            single.DisconnectAll();
            connectedPorts.Add(other);
            other.connectedPorts.Add(this);
            UnitA.FireChange();
        }

        public void Disconnect(BGCalcPortI port)
        {
            // If the port is not linked to this one, nothing changes and no change is reported.
            if (!(port is BGCalcPortA other) || !connectedPorts.Remove(other)) return;
            other.connectedPorts.Remove(this);
            UnitA.FireChange();
        }

        internal void DisconnectAll()
        {
            // Walks a copy, because Disconnect removes entries from the list being walked.
            foreach (var port in connectedPorts.ToArray()) Disconnect(port);
        }

        public override string ToString()
        {
            return UnitA.Title + "." + Name;
        }
    }
}
