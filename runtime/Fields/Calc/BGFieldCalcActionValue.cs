using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>The value of an action field: Action runs the row's formula (null if there is none)</summary>
    public class BGFieldCalcActionValue
    {
        public BGFieldCalcActionValue(Action action)
        {
            Action = action;
        }

        public Action Action { get; }
    }
}
