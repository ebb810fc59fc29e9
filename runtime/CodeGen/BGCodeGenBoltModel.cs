using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of the generator of Bolt units</summary>
    [Serializable]
    public class BGCodeGenBoltModel : BGCodeGenModelA
    {
        /// <summary>The generated file</summary>
        public string SourceFile;
    }
}
