namespace BansheeGz.BGDatabase
{
    /// <summary>The user's class that computes the values of a coded field</summary>
    public interface BGCodedFieldDelegateI<T>
    {
        T Get(BGField field, BGEntity entity);
    }
}
