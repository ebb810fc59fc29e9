namespace BansheeGz.BGDatabase
{
    /// <summary>A unit that makes its first settings when the editor creates it (a copy or a loaded unit gets them given)</summary>
    public abstract class BGCalcUnitInitializable : BGCalcUnitA
    {
        public abstract void Init();
    }
}
