using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of the generator of MonoBehaviour classes (BGEntityGo subclasses, one file per table)</summary>
    [Serializable]
    public class BGCodeGenMonoBehaviourModel : BGCodeGenModelA
    {
        /// <summary>Folder of the generated files</summary>
        public string SourceFolder;
    }
}
