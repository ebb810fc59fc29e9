using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of the generator of Playmaker actions</summary>
    [Serializable]
    public class BGCodeGenPlaymakerModel : BGCodeGenModelA
    {
        /// <summary>The generated file</summary>
        public string SourceFile;
    }
}
