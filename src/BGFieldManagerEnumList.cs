/*
 * Binds the list enum field manager base to T = int, adding no behaviour of its own.
 */
using BansheeGz.BGDatabase;

// ReSharper disable ArrangeMethodOrOperatorBody


namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerEnumList : BGFieldManagerEnumListA<int>
    {
        
    }
}
