using System;

namespace BansheeGz.BGDatabase.Editor
{
    //will provide text for buttons that look like [ ... ], displayed near expand button in entity editor
    public class BGButtonTextProviderAttribute : Attribute
    {
        //provider name
        public string Name;

        //provider description
        public string Description;

        //whether this is a built-in provider (for internal use)
        public bool BuiltIn;
    }
}
