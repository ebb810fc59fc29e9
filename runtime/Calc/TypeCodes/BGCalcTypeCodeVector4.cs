/*
 * Type code 23 for Unity's Vector4, saved as its float fields joined by ';'.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeVector4 : BGCalcTypeCode
    {
        internal BGCalcTypeCodeVector4() : base(23, "Vector4", typeof(Vector4))
        {
        }
    }
}
