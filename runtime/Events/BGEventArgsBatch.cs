/*
 * Event data sent when the outermost batch ends. StructureChange is true if any collected change
 * was a structure change.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A batch of changes has finished</summary>
    public class BGEventArgsBatch : EventArgs
    {
        public BGEventArgsBatch(bool structureChange)
        {
            StructureChange = structureChange;
        }

        public bool StructureChange { get; }
    }
}
