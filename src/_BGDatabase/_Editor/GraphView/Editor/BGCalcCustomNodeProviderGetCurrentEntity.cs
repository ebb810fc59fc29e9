/*
 * Offers one get-current-entity node definition to the search window. It does so only when the
 * context has a result code and is at entity or initialization level; otherwise it returns null,
 * which the search tree provider skips.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
// ReSharper disable once CheckNamespace
namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcCustomNodeProviderGetCurrentEntity : BGCalcCustomNodeProviderI
    {
        public IEnumerable<BGCalcUnitDefinition> GetDefinitions(BGCalcGraphViewContext context)
        {
            if (context.ResultCode == null) return null;
            if (context.ContextType != BGCalcGraphTypeEnum.EntityLevel && context.ContextType != BGCalcGraphTypeEnum.InitializationLevel) return null;

            List<BGCalcUnitDefinition> result = new List<BGCalcUnitDefinition>();
            BGCalcUnitDefinition definition = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitGetCurrentEntity), E.Misc.Get);
            definition.CreateDelegate = () => new BGCalcUnitGetCurrentEntity();
            result.Add(definition);
            return result;
        }

    }

}
