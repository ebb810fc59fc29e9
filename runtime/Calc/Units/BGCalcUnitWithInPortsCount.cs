/*
 * Keeps a unit's numbered inputs in step with its Count setting. Init stores Count as the byte 2,
 * and each change of that setting reaches OnVarChange, which drops the inputs at and above the new
 * count, adds any missing ones below it, then raises OnCountChange. Inputs are found by their
 * index written in the invariant culture.
 */
using System;
using System.Globalization;

namespace BansheeGz.BGDatabase
{
    /// <summary>A unit with a changeable number of like inputs (ids "0", "1", ...), set by its Count setting</summary>
    public abstract class BGCalcUnitWithInPortsCount : BGCalcUnitInitializable
    {
        private const byte CountVarId = 1;

        public event Action OnCountChange;

        public int Count
        {
            // A missing setting or a value that is not a byte reads as 0, which OnVarChange treats
            // as no inputs.
            get { return GetVar(CountVarId)?.Value is byte count ? count : 0; }
        }

        /// <summary>The type of the inputs</summary>
        protected abstract BGCalcTypeCode InputCode { get; }

        public override void Init()
        {
            SetVar(CountVarId, BGCalcTypeCodeRegistry.Byte, (byte)2);
        }

        public override string GetPublicVarLabel(byte varId)
        {
            return varId == CountVarId ? "Count" : null;
        }

        public BGCalcPortI GetInput(int index)
        {
            return FindPort(index.ToString(CultureInfo.InvariantCulture));
        }

        protected internal override void OnVarChange(BGCalcVarLite variable)
        {
            if (variable.Id != CountVarId) return;
            var count = Count;
            // Removal stops at the first missing id. Example: going from 4 to 2 removes "2" and
            // then "3".
            for (var i = count; GetInput(i) != null; i++) RemovePort(GetInput(i));
            for (var i = 0; i < count; i++)
            {
                if (GetInput(i) == null) AddInput(i.ToString(CultureInfo.InvariantCulture), "#" + i, InputCode);
            }
            OnCountChange?.Invoke();
        }
    }
}
