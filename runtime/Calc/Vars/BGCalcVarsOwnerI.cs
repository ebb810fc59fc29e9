namespace BansheeGz.BGDatabase
{
    /// <summary>Holds graph variables (a graph, or a copy of its variables)</summary>
    public interface BGCalcVarsOwnerI
    {
        BGCalcVarContainer GetVars(bool createIfMissing = false);

        void OnVarsChange();
    }
}
