namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Options of a table view: resizable columns, header tooltips and lines, saved layout, columns the user can pick</summary>
    public class BGTableViewSettings
    {
        public bool Resizable { get; set; }

        public bool TooltipInHeader { get; set; }

        public bool MultilineHeader { get; set; }

        public bool Saveable { get; set; }

        public bool ColumnPickable { get; set; }
    }
}
