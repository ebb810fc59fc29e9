using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of the generator of database DNA classes</summary>
    [Serializable]
    public class BGCodeGenDnaModel : BGCodeGenModelA
    {
        /// <summary>The generated file</summary>
        public string SourceFile;
    }
}
