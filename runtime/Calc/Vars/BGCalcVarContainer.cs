/*
 * Holds a graph's variables in a list and tells the owner about each change through FireChange.
 * Variable names must be non-empty and unique, because both Add and renaming check them with
 * CheckName. Ids are bytes given out by NextId. Add replaces any variable with the same id, which
 * is how cloning with kept ids overwrites the target's variables.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>The variables of a graph</summary>
    public class BGCalcVarContainer
    {
        private readonly BGCalcVarsOwnerI owner;
        private readonly List<BGCalcVar> variables = new List<BGCalcVar>();

        public BGCalcVarContainer(BGCalcVarsOwnerI owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return variables.Count; }
        }

        public List<BGCalcVar> Variables
        {
            get { return variables; }
        }

        public BGCalcVar GetVar(int index)
        {
            return variables[index];
        }

        public BGCalcVar GetVar(byte id)
        {
            return variables.Find(variable => variable.Id == id);
        }

        public BGCalcVar GetVar(string name)
        {
            return variables.Find(variable => variable.Name == name);
        }

        public void RemoveVar(byte id)
        {
            if (variables.RemoveAll(variable => variable.Id == id) > 0) FireChange();
        }

        public void CloneTo(BGCalcVarsOwnerI target)
        {
            var targetVars = target.GetVars(true);
            foreach (var variable in variables) variable.CloneTo(targetVars, true, true);
        }

        internal BGCalcVar Add(byte id, string name, BGCalcTypeCode typeCode, object value, bool isPublic)
        {
            // The name check runs after this removal, so the replaced variable's own name can be
            // reused by its replacement.
            variables.RemoveAll(variable => variable.Id == id);
            CheckName(name);
            var result = new BGCalcVar(this, id, name, typeCode, value, isPublic);
            variables.Add(result);
            FireChange();
            return result;
        }

        internal byte NextId()
        {
            // Returns one past the highest id and does not fill gaps. Ids 0, 1 and 5 give 6, and
            // an empty list gives 0. Beyond 255 it throws, since ids are bytes.
            var id = 0;
            foreach (var variable in variables)
            {
                if (variable.Id >= id) id = variable.Id + 1;
            }
            BGException.ThrowIf(id > byte.MaxValue, "Too many variables: max {0}", byte.MaxValue + 1);
            return (byte)id;
        }

        internal void CheckName(string name)
        {
            BGException.ThrowIf(string.IsNullOrEmpty(name), "Variable name is empty");
            BGException.ThrowIf(GetVar(name) != null, "Variable [{0}] already exists", name);
        }

        internal void Clear()
        {
            variables.Clear();
        }

        internal void FireChange()
        {
            owner.OnVarsChange();
        }
    }
}
