using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of the generator of FlowCanvas nodes</summary>
    [Serializable]
    public class BGCodeGenFlowCanvasModel : BGCodeGenModelA
    {
        /// <summary>The generated file</summary>
        public string SourceFile;
    }
}
