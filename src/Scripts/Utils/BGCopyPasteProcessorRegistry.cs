/*
 * Singleton registry that picks a copy-paste processor for a field. Processors are tried in
 * registration order, the first whose IsSupported accepts the field wins, and the default
 * processor is the fallback. Each lookup returns a new instance of the chosen processor's type, so
 * the state a processor keeps between Copy and Paste belongs to the caller alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorRegistry
    {
        //You can add your own processors with AddProcessor method
        private static BGCopyPasteProcessorRegistry instance = new BGCopyPasteProcessorRegistry();
        /// <summary>
        /// Order decides: built-ins come first, then the localization processors, then any added
        /// through AddProcessor. A custom processor is therefore only chosen for fields that no
        /// earlier processor claims.
        /// </summary>
        private readonly List<BGCopyPasteProcessorI> registeredProcessors = new List<BGCopyPasteProcessorI>();

        private BGCopyPasteProcessorRegistry()
        {
            //default processors
            registeredProcessors.Add(new BGCopyPasteProcessorSimple());
            registeredProcessors.Add(new BGCopyPasteProcessorUnityAsset());
            registeredProcessors.Add(new BGCopyPasteProcessorEnum());
            registeredProcessors.Add(new BGCopyPasteProcessorEnumList());
            registeredProcessors.Add(new BGCopyPasteProcessorHashtable());
            registeredProcessors.Add(new BGCopyPasteProcessorNested());
            registeredProcessors.Add(new BGCopyPasteProcessorSingleTableRelation());
            registeredProcessors.Add(new BGCopyPasteProcessorManyTableRelation());

            BGLocalizationEditorUglyHacks.AddCopyPasteProcessors(registeredProcessors );
        }

        public static BGCopyPasteProcessorI GetProcessor(BGField field)
        {
            // The instance is created again if the static field has been set to null.
            instance = instance ?? new BGCopyPasteProcessorRegistry();

            return instance.getProcessorInternal(field);
        }

        public static void AddProcessor(BGCopyPasteProcessorI processor)
        {
            instance = instance ?? new BGCopyPasteProcessorRegistry();

            instance.AddProcessorInternal(processor);
        }

        private void AddProcessorInternal(BGCopyPasteProcessorI p)
        {
            registeredProcessors.Add(p);
        }

        private BGCopyPasteProcessorI getProcessorInternal(BGField field)
        {
            BGCopyPasteProcessorI p = registeredProcessors.FirstOrDefault(c => c.IsSupported(field));

            if (p == null) return new BGCopyPasteProcessorDefault();

            // Activator.CreateInstance needs a public parameterless constructor on the processor
            // type, so every registered processor must have one.
            return (BGCopyPasteProcessorI)Activator.CreateInstance(p.GetType());
        }
    }
}
