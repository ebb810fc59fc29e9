/*
 * A numeric filter operator that keeps entities whose field value is greater than the entered
 * value.
 */
using System.ComponentModel;

namespace BansheeGz.BGDatabase.Editor
{
  public class BGFilterOperatorMoreThan : BGFilterOperatorNumericA
  {
    public override string Name => va.apa.qV();

    protected override bool Compare(int compareResult) => compareResult > 0;
  }
}
