using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of the generator of classes of the MT addon</summary>
    [Serializable]
    public class BGCodeGenMTModel : BGCodeGenModelA
    {
        /// <summary>The generated file</summary>
        public string SourceFile;
    }
}
