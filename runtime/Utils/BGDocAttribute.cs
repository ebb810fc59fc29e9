using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Documentation text of a public API element</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class BGDocAttribute : Attribute
    {
        public BGDocAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; }

        /// <summary>Whether the element is listed in the API overview</summary>
        public bool announce { get; set; }
    }
}
