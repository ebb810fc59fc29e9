/*
 * Chooses the one meta list renderer the editor uses. The static constructor runs Init, which
 * looks for implementations of BGMetaListItemRendererI other than the coloring decorator. With
 * none found, the coloring decorator is used when coloring is enabled. With more than one, no
 * renderer is set and a message is logged. With exactly one, that one is instantiated. Get returns
 * the result, which may be null.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [BGDoc(@"
    Class is used to load instance list renderer customization - if exists.
    ")]
    internal class BGMetaListItemRendererLoader
    {
        /// <summary>
        /// Null means default list rendering. Init never clears this field, so a later call that
        /// ends without creating a renderer keeps the previous one.
        /// </summary>
        private static BGMetaListItemRendererI renderer;

        static BGMetaListItemRendererLoader()
        {
            Init();
        }

        public static void Init()
        {
            var implementations =
                BGUtil.GetAllImplementations(typeof(BGMetaListItemRendererI),
                    type => type != typeof(BGMetaListItemColoringDecorator));

            if (implementations.Count < 1)
            {
                //ok - no user renderer class - how about coloring? load standard implementation - coloring decorator - if coloring turned on - of course
                BGColoringSettings.TryToLoad();
                if (BGColoringSettings.Enabled) renderer = new BGMetaListItemColoringDecorator();
                return;
            }
            
            if (implementations.Count > 1)
            {
                Debug.Log("Instance list renderer Error: user defined more than one instance renderer, unfortunately that means, that nor renderer will be loaded and nor the internal one");
                return;
            }
            
            try
            {
                // Requires a parameterless constructor; if creation fails, the exception is logged
                // and the field keeps its earlier value.
                renderer = (BGMetaListItemRendererI) Activator.CreateInstance(implementations[0]);
            }
            catch(Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        public static BGMetaListItemRendererI Get()
        {
            return renderer;
        }
    }
}
