namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Renders single enity column/ cell depending on it's type. 
    /// Use it:
    /// -if you need to render custom cell for you field type in the table using custom way (some default cells can be overridden using BGEntityCellRendererI)
    /// -if you need to handle some entity key binding (like "GetKey(KeyCode.A) || GetKey(KeyCode.Space) && ..."), You can not check for these keys in OnGui by yourself: data loses focus on changes before events happen
    /// If you need to call the next renderer from the chain just return without rendering
    /// </summary>
    public interface BGEntityColumnRenderer
    {
        /// <summary>
        /// True, if renderer can receive keyboard focus. It's needed to define the list of "model keys" - table keyboard events we listen to. Rely on the fact that standard controls will be processed before custom renderers.
        /// </summary>
        bool CanReceiveKeyboardFocus { get; }

        /// <summary>
        /// Render single cell: header or non multiple field or multiple-field value
        /// </summary>
        void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext);
    }
}
