using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Gives a GameObject an id, so that database fields can refer to it</summary>
    public class BGWithId : MonoBehaviour
    {
        public BGId Id;

        /// <summary>The components in the loaded scenes with this id</summary>
        public static List<BGWithId> GetAll(BGId id)
        {
            var result = new List<BGWithId>();
            foreach (var withId in FindObjectsOfType<BGWithId>())
            {
                if (withId.Id == id) result.Add(withId);
            }
            return result;
        }
    }
}
