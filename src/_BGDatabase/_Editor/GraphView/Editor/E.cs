/*
 * Holds the texts and search-tree paths of the calc graph's create-node menu; the slash-separated
 * paths put each entry under a folder such as Entity, GameObject, Result, Literals or Variables.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts and node paths of the calc graph search tree</summary>
    public static class E
    {
        public static class Misc
        {
            public const string jk = "Create node";
            public const string dK = "";
            public const string dL = "Unit path is not set";
            public const string dl = "Unit type is not set";
            public const string dM = Msg.Calculated_Error_MAX_COUNT;
            public const string Get = "Entity/Get current entity";
            public const string gc = "GameObject/Get current GameObject";
            public const string aD = "Result/Set result";
            public const string lD = "Literals/";
            public const string aE = "/";
            public const string Literal = " literal";
            /// <summary>
            /// With set, a prefix ending in a space that a variable name can complete; of and vD
            /// can wrap a type after it, e.g. "Variables/Get speed (Float)".
            /// </summary>
            public const string get = "Variables/Get ";
            public const string set = "Variables/Set ";
            public const string of = " (";
            public const string vD = ")";
        }
    }
}
