namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>An item of a drop-down holding a value of any type</summary>
    public class BGItemAny<T>
    {
        public T Value;
    }
}
