/*
 * Abstract base for a tool that acts on one meta: the constructor stores the BGMetaEntity, exposed
 * read-only through Meta, and subclasses supply the display Name and the Run action.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [BGDoc(@"Base class for any tool you provide (export/generation, etc). What remains to be done, is to implement <Name> and <Run()>",announce = true)]
    public abstract class BGMetaCustomTool
    {
        [BGDoc("<BGMetaEntity> instance")]
        public BGMetaEntity Meta => meta;

        public abstract string Name {get;}

        private readonly BGMetaEntity meta;
 
        public BGMetaCustomTool(BGMetaEntity meta)
        {
            this.meta = meta;
        }
        [BGDoc("Call your export (generation/update) method here - whatever")]
        public abstract void Run();
    }
}
