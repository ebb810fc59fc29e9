using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of a code generator: its class, and the namespace and affix of the classes it generates</summary>
    [Serializable]
    public abstract class BGCodeGenModelA
    {
        /// <summary>Class of the generator</summary>
        public string GeneratorClass;

        /// <summary>Namespace of the generated classes</summary>
        public string Package;

        /// <summary>Affix of the generated class names (a prefix or a suffix, see ClassesNameAffixMode)</summary>
        public string ClassesNamePrefix;

        public BGClassNameAffixMode ClassesNameAffixMode;

        /// <summary>Name of the class generated for a table (without the namespace)</summary>
        private string GetMetaClassName(string metaName)
        {
            var affix = ClassesNamePrefix ?? "";
            return ClassesNameAffixMode == BGClassNameAffixMode.Prefix ? affix + metaName : metaName + affix;
        }

        /// <summary>Full name of the class generated for a table</summary>
        public string GetMetaClassNameWithPackage(string metaName)
        {
            var name = GetMetaClassName(metaName);
            return string.IsNullOrEmpty(Package) ? name : Package + "." + name;
        }
    }
}
