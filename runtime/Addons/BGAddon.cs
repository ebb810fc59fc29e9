using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// An optional feature of a database. An addon is on only if it was added to the repo (BGRepo.Addons);
    /// its settings are its public read/write properties, saved with the database.
    /// </summary>
    public abstract class BGAddon
    {
        /// <summary>Marks an addon for the editor: its name and its editor manager class</summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class AddonDescriptor : BGAttributeWithManager
        {
        }

        public static List<Type> AddonTypes
        {
            get { return BGUtil.GetAllSubTypes(typeof(BGAddon), type => type.IsPublic); }
        }

        [JsonIgnore]
        public BGRepo Repo { get; internal set; }
    }
}
