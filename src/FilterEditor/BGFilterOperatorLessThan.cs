/*
 * Less-than operator. The numeric base class performs the comparison, and this class decides which
 * results pass.
 */
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFilterOperatorLessThan :BGFilterOperatorNumericA
    {

        public override string Name => "less";

        /// <summary>
        /// A negative result passes: for example -1 is kept, while 0 and 1 are dropped.
        /// </summary>
        protected override bool Compare(int compareResult)
        {
            return compareResult < 0;
        }
    }
}
