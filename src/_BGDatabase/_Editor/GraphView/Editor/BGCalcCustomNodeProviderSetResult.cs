/*
 * Offers a set-result node definition whenever the context has a result code, except at
 * initialization level, where null is returned.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
// ReSharper disable once CheckNamespace
namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcCustomNodeProviderSetResult : BGCalcCustomNodeProviderI
    {
        public IEnumerable<BGCalcUnitDefinition> GetDefinitions(BGCalcGraphViewContext context)
        {
            if (context.ResultCode == null) return null;
            if (context.ContextType == BGCalcGraphTypeEnum.InitializationLevel) return null;

            List<BGCalcUnitDefinition> result = new List<BGCalcUnitDefinition>();
            BGCalcUnitDefinition definition = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitSetResult), E.Misc.aD);
            // The delegate reads context.ResultCode when a node is created, not when the
            // definition is built, and initialises the new unit with it.
            definition.CreateDelegate = () =>
            {
                BGCalcUnitSetResult unit = new BGCalcUnitSetResult();
                unit.Init(context.ResultCode);
                return unit;
            };
            
            result.Add(definition);
            return result;
        }
    }
}
