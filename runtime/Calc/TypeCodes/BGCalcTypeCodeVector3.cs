/*
 * Type code 22 for Unity's Vector3, saved as its float fields joined by ';'.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeVector3 : BGCalcTypeCode
    {
        internal BGCalcTypeCodeVector3() : base(22, "Vector3", typeof(Vector3))
        {
        }
    }
}
