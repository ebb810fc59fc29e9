/*
 * Defines a base class for custom table cell renderers: FrameStart and FrameEnd are empty hooks,
 * Render returns false by default, and the entity view context is held in a settable property.
 */
using System;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;
using UnityEngine;
using Object = System.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGCustomCellRenderer
    {
        public BGEntityViewContext EntityContext { get => entityContext; set => entityContext = value; }

        public virtual void FrameStart()
        {
        }

        public virtual void FrameEnd()
        {
        }
        
        public virtual bool Render(BGField field, BGEntity row, BGFieldViewContext context) => false;

        private BGEntityViewContext entityContext;
    }
}
