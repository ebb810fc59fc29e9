using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /**<summary>passed to code generation commands</summary>*/
    [PublicAPI]
    public class BGCodeGeneratorIContext
    {
        /**<summary>paths of the files that have been recently modified</summary>*/
        public readonly List<string> paths;
		
        public BGCodeGeneratorIContext(List<string> paths) { this.paths = paths; }


        ///<summary>reimport generated data, which will be compiled and if the domain is not disable - the whole Generate process will be finished</summary>
        [PublicAPI] public void ReImport() => ReImport(paths);
        

        ///<summary>reimport generated data, which will be compiled and if the domain is not disable - the whole Generate process will be finished</summary>
        [PublicAPI]
        public static void ReImport(List<string> paths)
        {

            // Nothing to import for a null or empty list.
            if (paths == null || paths.Count == 0) return;

            HashSet<string> foldersToRefresh = null;
            if (paths.Count>1) {

                //clone
                paths = new List<string>(paths);
                
                //files inside folders without subfolders are imported via their folder

                HashSet<string> filesOfFolders = new HashSet<string>();
                // Walks back to front so RemoveAt does not shift entries not yet visited. A file
                // in a folder without subfolders is dropped and its folder imported recursively
                // instead; later files from that folder are dropped through the set.
                for (int i = paths.Count-1; i >= 0; i--)
                {
                    string file = Path.GetDirectoryName(paths[i]);
                    if (filesOfFolders.Contains(file))
                    {
                        paths.RemoveAt(i);
                        continue;
                    }

                    DirectoryInfo folder = new DirectoryInfo(file);
                    // A missing folder, or one with subfolders, leaves the file to be imported on
                    // its own.
                    if (!folder.Exists || folder.GetDirectories().Length != 0) continue;

                    //folder without subfolders - import the whole folder
                    paths.RemoveAt(i);
                    filesOfFolders.Add(file);
                }

                if (filesOfFolders.Count > 0) foldersToRefresh = filesOfFolders;
            }

            //reimport new scripts
            foreach (string path in paths)
            {
                AssetDatabase.ImportAsset(path);
            }

            //import folders recursively
            if (foldersToRefresh != null) foreach (string folder in foldersToRefresh) AssetDatabase.ImportAsset(BGEditorUtility.GetRelativePath(new DirectoryInfo(folder).FullName), ImportAssetOptions.ImportRecursive);
        }
    }
}
