using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I provide additional custom units to calc graph editor palette
    /// </summary>
    public interface BGCalcCustomNodeProviderI
    {
        /// <summary>
        /// Called by custom node palletes to get custom unit defs
        /// </summary>
        IEnumerable<BGCalcUnitDefinition> GetDefinitions(BGCalcGraphViewContext context);
    }
}
