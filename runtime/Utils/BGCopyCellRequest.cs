namespace BansheeGz.BGDatabase
{
    /// <summary>Which value to copy: a field and row to copy from, and the row to copy to</summary>
    public class BGCopyCellRequest
    {
        public BGCopyCellRequest()
        {
        }

        public BGCopyCellRequest(BGField fromField, int fromEntityIndex, int toEntityIndex)
        {
            FromField = fromField;
            FromEntityIndex = fromEntityIndex;
            ToEntityIndex = toEntityIndex;
        }

        public BGField FromField { get; set; }

        public int FromEntityIndex { get; set; }

        public int ToEntityIndex { get; set; }
    }
}
