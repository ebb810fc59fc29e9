namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to the rows of the tables that a view maps</summary>
    public interface BGFieldViewRelationI : BGAbstractRelationI
    {
        BGMetaView View { get; }
    }
}
