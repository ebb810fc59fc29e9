namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to the rows of one table</summary>
    public interface BGRelationI : BGAbstractRelationI
    {
        BGMetaEntity RelatedMeta { get; }
    }
}
