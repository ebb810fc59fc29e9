/*
 * Picks the editor node view that draws a given calc graph unit. Create first tests the unit
 * against a fixed chain of known unit types, then looks up a provider by the unit's exact runtime
 * type, and otherwise falls back to a plain BGCalcNodeView. The provider dictionary is filled
 * once, on the first lookup that reaches it, by creating an instance of every implementation of
 * BGCalcNodeViewProvider that BGUtil.GetAllImplementations returns. It is not rebuilt afterwards,
 * so providers added later are not seen.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public static class BGCalcNodeViewFactory
    {
        /// <summary>
        /// Lazily built cache of providers keyed by the unit type they handle; it stays null until
        /// ImplementationsByTypes first runs.
        /// </summary>
        private static Dictionary<Type, BGCalcNodeViewProvider> m_ImplementationsByTypes;

        public interface BGCalcNodeViewProvider
        {
            Type Type { get; }
            BGCalcNodeView Create(BGCalcGraphView graph, BGCalcUnitI unit);
        }
        
        private static Dictionary<Type, BGCalcNodeViewProvider> ImplementationsByTypes()
        {
            if (m_ImplementationsByTypes!=null) return m_ImplementationsByTypes;

            m_ImplementationsByTypes = new Dictionary<Type, BGCalcNodeViewProvider>();
            var implementations = BGUtil.GetAllImplementations(typeof(BGCalcNodeViewProvider));
            if (implementations!=null && implementations.Count>0)
                foreach (var type in implementations)
                    try
                    {
                        // If the type cannot be created or does not cast to the interface,
                        // provider is null and reading provider.Type throws; the catch logs it and
                        // skips that type. Two providers with the same Type leave only the one
                        // registered last.
                        var provider = Activator.CreateInstance(type) as BGCalcNodeViewProvider;
                        m_ImplementationsByTypes[provider.Type] = provider;
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
            return m_ImplementationsByTypes;
        }
        
        public static BGCalcNodeView Create(BGCalcGraphView graph, BGCalcUnitI unit)
        {
            // Order matters because "is" also matches subclasses, so a unit that fits several
            // checks gets the first one. The dictionary lookup below uses the exact runtime type
            // only.
            if (unit is BGCalcUnitGraphStart start) return new BGCalcNodeViewStart(graph, start);
            if (unit is BGCalcUnitLiteral literal) return new BGCalcNodeViewLiteral(graph, literal);
            // The last argument is the input index where the row-locator port is inserted: 1 for
            // get units, 2 for set units.
            if (unit is BGCalcUnitDbGet dbGet) return new BGCalcNodeViewRowBased(graph, dbGet, 1);
            if (unit is BGCalcUnitDbSet dbSet) return new BGCalcNodeViewRowBased(graph, dbSet, 2);
            if (unit is BGCalcUnitWithInPortsCount mutableCount) return new BGCalcNodeViewWithInPortsCount(graph, mutableCount);
            if (unit is BGCalcUnitGetMeta getMeta) return new BGCalcNodeViewSourceBased(graph, getMeta);
            if (unit is BGCalcUnitGetField getField) return new BGCalcNodeViewSourceBased(graph, getField);
            if (unit is BGCalcUnitGetEntity getEntity) return new BGCalcNodeViewSourceBased(graph, getEntity);
            if (unit is BGCalcUnitEnumLiteral enumLiteral) return new BGCalcNodeViewEnumLiteral(graph, enumLiteral);
            if (unit is BGCalcUnitCallCalculated callCalculated) return new BGCalcNodeViewCallCalculated(graph, callCalculated);

            //retrieve from dictionary
            return ImplementationsByTypes().TryGetValue(unit.GetType(), out var val) ? val.Create(graph, unit) : new BGCalcNodeView(graph, unit);
        }
    }
}
