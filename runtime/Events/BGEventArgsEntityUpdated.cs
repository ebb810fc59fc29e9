/*
 * Event data naming the single row whose value changed.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A row's value was changed</summary>
    public class BGEventArgsEntityUpdated : EventArgs
    {
        public BGEventArgsEntityUpdated(BGEntity entity)
        {
            Entity = entity;
        }

        public BGEntity Entity { get; }
    }
}
