/*
 * Caches a list of rows produced by a delegate and rebuilds it only after a refresh is requested;
 * the constructor requests one, so the first Provide call fills it.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCachedEntityProvider
    {
        public List<BGEntity> Result => result;

        /// <summary>
        /// The getter is private, so outside code can request a refresh but cannot read the flag.
        /// </summary>
        public bool RefreshRequested {private get => refreshRequested;
            set => refreshRequested = value;}

        public bool SortFieldValueChanged { get => sortFieldValueChanged; set => sortFieldValueChanged = value; }

        private readonly List<BGEntity> result = new List<BGEntity>();
        private readonly Func<List<BGEntity>> providerDelegate;
        private bool refreshRequested;
        private bool sortFieldValueChanged;

        public BGCachedEntityProvider(Func<List<BGEntity>> providerDelegate)
        {
            this.providerDelegate = providerDelegate;
            RefreshRequested = true;
        }
        
        /// <summary>
        /// Always returns the same list instance, refilled in place; a null result from the
        /// delegate leaves it empty, and each rebuild also clears SortFieldValueChanged.
        /// </summary>
        public List<BGEntity> Provide ()
        {
            if (!RefreshRequested) return result;
            
            result.Clear();
            var rows = providerDelegate();
            if (rows != null) result.AddRange(rows);

            RefreshRequested = false;
            SortFieldValueChanged = false;
            return result;
        }
    }
}
