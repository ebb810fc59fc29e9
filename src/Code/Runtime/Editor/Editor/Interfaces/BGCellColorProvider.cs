using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I provide custom color for table cells
    /// </summary>
    public interface BGCellColorProvider
    {
        /// <summary>
        /// Return color for cell background
        /// </summary>
        /// <param name="context">Context contains info needed to render cell: what row entity, what field, etc</param>
        /// <returns>color of a cell</returns>
        Color? GetColor(BGEntityCellRendererContext context);
    }
}
