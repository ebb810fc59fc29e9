using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I am called to render table cell that has some entity. If meta list/ table is showing level 2 or more, using grouping, my implementation should render "empty" values EVEN if field/ parent is null!
    /// </summary>
    public interface BGEntityCellRendererI
    {
        /// <summary>
        /// Renderers will be sorted by this field value
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// I am called to render table cell that has some entity and field. If meta list/ table is showing level 2 or more, using grouping, my implementation should render "empty" values EVEN if field/ parent is null!
        /// </summary>
        /// <param name="context">Context contains all data needed to render: entity to render, field to render, channel id and skin of editor</param>
        void RenderCell(BGEntityCellRendererContext context);



        /// <summary>
        /// I select rendering context in which I should be used
        /// </summary>
        BGEntityCellRendererFilter Filter { get; }

        /// <summary>
        /// Called each time Rendering has to be restarted, for example when we filter entities
        /// </summary>
        void Reset();

    }
}
