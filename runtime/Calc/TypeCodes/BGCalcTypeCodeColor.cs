/*
 * Type code 27 for Unity colors, saved as their float fields joined by ';'.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeColor : BGCalcTypeCode
    {
        internal BGCalcTypeCodeColor() : base(27, "Color", typeof(Color))
        {
        }
    }
}
