/*
 * Builds the provider that supplies the [ ... ] button text for one field, from that field's
 * editor settings. The settings pick either a class created by reflection or a stored calculation
 * graph wrapped in BGButtonTextProviderGraph. Setup errors in either mode are logged and yield
 * null, so callers must handle a missing provider. A provider that also implements
 * BGButtonTextProviderInitializableI gets Init with the field and its configured parameters before
 * it is returned. Each call builds a new instance.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public static class BGButtonTextProviderFactory
    {
        public static BGButtonTextProviderI GetButtonTextProvider(BGField field)
        {
            //check if have field settings
            if (!BGSettingsEditor.Model.Id2FieldConfig.TryGetValue(field.Id, out var fieldSetting)) return null;

            //create provider
            BGButtonTextProviderI provider;
            // Any mode other than Class or Graph throws ArgumentException outside the try blocks,
            // so that exception reaches the caller instead of being logged.
            switch (fieldSetting.BTMode)
            {
                //from class
                case BGFieldConfigModel.BTModeEnum.Class:
                    try
                    {
                        BGException.ThrowIf(string.IsNullOrEmpty(fieldSetting.BTProviderClass), "Provider class has to be defined");
                        var type = BGUtil.GetType(fieldSetting.BTProviderClass);
                        BGException.ThrowIf(type == null, "Type {0} is not found", fieldSetting.BTProviderClass);
                        // This check guarantees the cast below succeeds. Activator.CreateInstance
                        // then needs a public parameterless constructor, and a failure there is
                        // caught and logged like the checks.
                        BGException.ThrowIf(!typeof(BGButtonTextProviderI).IsAssignableFrom(type), "Provider class {0} has to implement " + nameof(BGButtonTextProviderI), fieldSetting.BTProviderClass);

                        provider = (BGButtonTextProviderI) Activator.CreateInstance(type);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Tried to create button text provider for " + field.FullName + ", but got an error");
                        Debug.LogException(e);
                        return null;
                    }

                    break;
                
                case BGFieldConfigModel.BTModeEnum.Graph:
                    try
                    {
                        BGException.ThrowIf(string.IsNullOrEmpty(fieldSetting.BTGraph), "Have to have non empty graph");
                        // The graph object comes from BGCalcGraph.ExistingGraph and its content is
                        // replaced by parsing the stored JSON. A parse error is logged and null is
                        // returned.
                        var graph = BGCalcGraph.ExistingGraph();
                        graph.FromJsonString(fieldSetting.BTGraph);
                        provider = new BGButtonTextProviderGraph(graph);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Tried to create button text provider for " + field.FullName + ", but got an error");
                        Debug.LogException(e);
                        return null;
                    }
                    
                    break;
                
                default:
                    throw new ArgumentException();
            }

            //initialize
            var initializableProvider = provider as BGButtonTextProviderInitializableI;
            if (initializableProvider != null)
            {
                initializableProvider.Init(new BGButtonTextInitRequest(field, fieldSetting.BTParameters));
            }

            return provider;
        }
    }
}
