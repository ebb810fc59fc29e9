/*
 * Cell manager for action formulas: it sets the calc window's graph kind to Action and shows only
 * whether an action is present.
 */
using System.Reflection;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    [Obfuscation(Exclude = false, ApplyToMembers = true)]
    public class BGFieldManagerCalcAction : BGFieldManagerCalcA<BGFieldCalcActionValue>
    {
        protected override BGCalcGraphTypeEnum ContextType => BGCalcGraphTypeEnum.Action;

        protected override void ShowValue(BGFieldCalcActionValue value) => EditorGUILayout.TextField(value.Action == null ? "Empty Value" : "Formula", BGStyle.Editor_textField);
    }
}
