/*
 * Type code 21 for Unity's Vector2, saved as its float fields joined by ';'.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeVector2 : BGCalcTypeCode
    {
        internal BGCalcTypeCodeVector2() : base(21, "Vector2", typeof(Vector2))
        {
        }
    }
}
