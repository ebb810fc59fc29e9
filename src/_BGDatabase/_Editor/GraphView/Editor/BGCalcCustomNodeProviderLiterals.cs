/*
 * Supplies literal-value node definitions for six fixed type codes, whatever the context.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
// ReSharper disable once CheckNamespace
namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcCustomNodeProviderLiterals : BGCalcCustomNodeProviderI
    {
        public IEnumerable<BGCalcUnitDefinition> GetDefinitions(BGCalcGraphViewContext context)
        {
            List<BGCalcUnitDefinition> result = new List<BGCalcUnitDefinition>();
            foreach (BGCalcTypeCode typeCode in new[]
                {
                    BGCalcTypeCodeRegistry.Bool,
                    BGCalcTypeCodeRegistry.String,
                    BGCalcTypeCodeRegistry.Int,
                    BGCalcTypeCodeRegistry.Float,
                    BGCalcTypeCodeRegistry.Color,
                    BGCalcTypeCodeRegistry.Long
                }
            )
                result.Add(Create(typeCode));

            return result;
        }

        /// <summary>
        /// The label is built from fixed text around the type name, used twice. The delegate
        /// captures the type code, so every created literal unit is initialised for that type. The
        /// definition's Create calls this delegate instead of its parameterless path.
        /// </summary>
        private static BGCalcUnitDefinition Create(BGCalcTypeCode typeCode)
        {
            BGCalcUnitDefinition result = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitLiteral), E.Misc.lD + typeCode.Name + E.Misc.aE + typeCode.Name + E.Misc.Literal);
            result.CreateDelegate = () =>
            {
                BGCalcUnitLiteral unit = new BGCalcUnitLiteral();
                unit.Init(typeCode);
                return unit;
            };
            return result;
        }
    }

}
