/*
 * Base type for editor GUI pieces: subclasses implement Gui to draw themselves, may override Reset
 * and Dispose, and report ChildrenCount, which is zero by default. DefaultView turns a plain
 * delegate into a view.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGView: IDisposable
    {
        public abstract void Gui();

        public virtual void Reset()
        {
        }

        public virtual void Dispose()
        {
        }

        public virtual int ChildrenCount => 0;

        public class DefaultView : BGView
        {            
            protected readonly Action action;
        
            public DefaultView(Action action)
            {
                this.action = action;
            }

            public override void Gui()
            {
                action();
            }
        }
    }
}
