using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Something in the database has changed</summary>
    public class BGEventArgsAnyChange : EventArgs
    {
    }
}
