using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A port of a calc unit: control ports pass the run from unit to unit, value ports pass values</summary>
    public interface BGCalcPortI
    {
        string Id { get; }

        string Name { get; }

        BGCalcPortTypeEnum PortType { get; }

        BGCalcTypeCode TypeCode { get; }

        Type Type { get; }

        BGCalcUnitI Unit { get; }

        bool IsInput { get; }

        /// <summary>Takes one link only (a value input, a control output)</summary>
        bool IsSingle { get; }

        bool IsConnected { get; }

        List<BGCalcPortI> ConnectedPorts { get; }

        bool CanConnectTo(BGCalcPortI port);

        /// <summary>Links the ports (a single end drops its old link); skipCheck links without checking the types</summary>
        void Connect(BGCalcPortI port, bool skipCheck = false);

        void Disconnect(BGCalcPortI port);
    }
}
