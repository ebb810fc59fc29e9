using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BansheeGz.BGDatabase;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// This provider accepts requests and returns possible aligners supporting those requests.
    /// <p> BGColumnField uses providers to align each field.
    /// <p> To create your own align provider you need to create a class descending from BGEntityColumnRendererProvider
    /// and put it somewhere into your project. Several examples are provided.
    /// </summary>
    /// <seealso cref="BGColumnField.GetRenderer"/>
    public abstract class BGEntityColumnRendererProvider
    {
        /// <summary>
        /// model object for request, so that we can add new request fields
        /// without braking backward compatibility
        /// </summary>
        public class GetRendererRequest
        {
            /// <summary>
            /// Field to process
            /// </summary>
            public BGField Field;
        }

        /// <summary>
        /// Lazy list of all renderer providers
        /// </summary>
        private static List<BGEntityColumnRendererProvider> _providers;

        /// <summary>
        /// Built on first access and then cached. A subtype that fails to instantiate, for example
        /// one with no public parameterless constructor, is logged and skipped, and is never
        /// retried.
        /// </summary>
        private static List<BGEntityColumnRendererProvider> Providers {
            get {
                if (_providers != null) return _providers;

                _providers = new List<BGEntityColumnRendererProvider>();

                //find and instantiate all defined aligner providers
                foreach (var type in BGUtil.GetAllSubTypes(typeof(BGEntityColumnRendererProvider)))
                {
                    try
                    {
                        _providers.Add((BGEntityColumnRendererProvider)Activator.CreateInstance(type));
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Cannot instantiate "+type.FullName+", skipped. Exception is below:");
                        Debug.LogException(e);
                    }
                }

                return _providers;
            }
        }

        /// <summary>
        /// Returns most suitable aligner for given field, or null if all aligners failed to provide alignments
        /// </summary>
        internal static BGEntityColumnRenderer GetRenderer(GetRendererRequest request)
        {
            // Select is lazy, so providers are asked in discovery order and stop at the first
            // non-null renderer. The result is null if none match.
            return Providers.Select(provider => provider.Get(request)).Where(renderer => renderer != null).FirstOrDefault();
        }

        /// <summary>
        /// Method to be overridden. This method analyzes the request and (optionally) returns aligner
        /// or returns null
        /// </summary>
        public abstract BGEntityColumnRenderer Get(GetRendererRequest request);
    }
}
