/*
 * Offers one current-GameObject node definition to the search window. It does so only when the
 * context has a result code and is at GameObject level; otherwise it returns null, so nothing is
 * added to the tree.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
// ReSharper disable once CheckNamespace
namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcCustomNodeProviderGetCurrentGameObject : BGCalcCustomNodeProviderI
    {
        public IEnumerable<BGCalcUnitDefinition> GetDefinitions(BGCalcGraphViewContext context)
        {
            if (context.ResultCode == null) return null;
            if (context.ContextType != BGCalcGraphTypeEnum.GameObjectLevel) return null;

            List<BGCalcUnitDefinition> result = new List<BGCalcUnitDefinition>();
            BGCalcUnitDefinition definition = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitGetCurrentGameObject), E.Misc.gc);
            definition.CreateDelegate = () => new BGCalcUnitGetCurrentGameObject();
            result.Add(definition);
            return result;
        }

    }
}
