using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A node of a calc graph</summary>
    public interface BGCalcUnitI
    {
        BGCalcGraph Graph { get; }

        string Title { get; }

        Vector2 Position { get; set; }

        List<BGCalcPortI> InControls { get; }

        List<BGCalcControlOutputI> OutControls { get; }

        List<BGCalcValueInputI> InValues { get; }

        List<BGCalcValueOutputI> OutValues { get; }

        List<BGCalcPortI> Ports { get; }

        BGCalcPortI FindPort(string id);

        BGCalcVarLiteContainer GetVars(bool createIfMissing);

        /// <summary>The label of a setting shown on the node, null for a hidden one</summary>
        string GetPublicVarLabel(byte varId);
    }
}
