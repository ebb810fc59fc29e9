using System.Collections.Generic;
using System.IO;

namespace BansheeGz.BGDatabase
{
    /// <summary>Files to write when the database is saved (the database itself and what addons add); Commit writes them</summary>
    public class BGRepoSavingContext
    {
        /// <summary>A file's path (relative to the project folder, like Assets/...) and content</summary>
        public class SavingResource
        {
            public SavingResource(string path, byte[] content)
            {
                Path = path;
                Content = content;
            }

            public string Path { get; }

            public byte[] Content { get; }
        }

        private readonly List<SavingResource> resources = new List<SavingResource>();

        public void Add(SavingResource resource)
        {
            resources.Add(resource);
        }

        public void Commit()
        {
            foreach (var resource in resources)
            {
                var folder = Path.GetDirectoryName(resource.Path);
                if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                File.WriteAllBytes(resource.Path, resource.Content);
            }
        }
    }
}
