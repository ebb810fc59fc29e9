/*
 * Base for operators configured by one free-text value, which is edited in a text field, stored
 * word for word as the config string and shown by ToString.
 */
using System.ComponentModel;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
  public abstract class BGFilterOperatorWithSingleValueA : BGFilterOperatorA
  {
    protected string value;

    public override void Gui(BGFilterFunction filterFunction) => this.value = EditorGUILayout.TextField(va.apa.bd(), this.value, BGStyle.Editor_textField);

    public override string ConfigToString() => this.value;

    public override void ConfigFromString(string config) => this.value = config;

    /// <summary>
    /// A null or empty value shows placeholder text instead.
    /// </summary>
    public override string ToString(BGFilterFunction function) => this.Name + va.apa.cA() + (string.IsNullOrEmpty(this.value) ? va.apa.iN() : this.value);
  }
}
