using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of the generator of Behavior Designer actions</summary>
    [Serializable]
    public class BGCodeGenBehaviorModel : BGCodeGenModelA
    {
        /// <summary>The generated file</summary>
        public string SourceFile;
    }
}
