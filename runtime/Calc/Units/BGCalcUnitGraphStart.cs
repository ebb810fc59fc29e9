namespace BansheeGz.BGDatabase
{
    /// <summary>Where each run starts: its control output leads to the first unit to run</summary>
    public class BGCalcUnitGraphStart : BGCalcUnitA
    {
        public BGCalcUnitGraphStart()
        {
            AddOutControl();
        }

        public override string Title
        {
            get { return "Start"; }
        }
    }
}
