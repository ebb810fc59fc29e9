/*
 * Collects files to write, then writes them to disk and gets Unity's AssetDatabase to import them,
 * either one by one or as a whole folder. Callers queue resources with Add and callbacks with
 * AddPostProcessAction, then call Commit once. Commit creates or opens every file, decides whether
 * the batch looks like a rebuilt folder, writes the bytes and imports, and then runs the
 * callbacks. Clone re-targets the queued resources into another folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGRepoSavingContext
    {
        /// <summary>
        /// One file to save: its target path, the bytes to write, and whether the path is absolute
        /// rather than project-relative.
        /// </summary>
        public class SavingResource
        {
            public readonly string path;
            public readonly byte[] content;
            /// <summary>
            /// Stays false with the two-argument constructor; when true, Commit turns the path into
            /// a project-relative one before importing it.
            /// </summary>
            public readonly bool IsPathAbsolute;

            public SavingResource(string path, byte[] content)
            {
                this.path = path;
                this.content = content;
            }

            public SavingResource(string path, byte[] content, bool isPathAbsolute)
            {
                this.path = path;
                this.content = content;
                IsPathAbsolute = isPathAbsolute;
            }

            public override string ToString()
            {
                return path;
            }
        }

        private readonly List<SavingResource> list = new List<SavingResource>();
        private readonly List<Action> todo = new List<Action>();
        /// <summary>
        /// When set and the batch counts as a whole-folder rewrite, the folder import is skipped,
        /// and since per-file imports are also skipped in that case, nothing is imported.
        /// </summary>
        public bool FileExport;

        public void Add(SavingResource resource)
        {
            list.Add(resource);
        }

        public void AddPostProcessAction(Action action)
        {
            todo.Add(action);
        }

        public void Commit()
        {
            //something is wrong with dll-resident scriptable objests, Unity need to reimport them. 
            //So look, if we recreating whole folder - we create all files, then clear folder, then import on folder import 
            //(if, yes - big perfomance ooverhead if files are very big).

            //1 create all files
            foreach (SavingResource file in list)
            {
                if (!File.Exists(file.path))
                {
                    // CreateNew makes an empty file; the write itself happens in step 3.
                    using (new FileStream(file.path, FileMode.CreateNew, FileAccess.Write))
                    {
                    }
                }
                else
                {
                    // Opening an existing file does not truncate it; its contents are replaced
                    // only by WriteAllBytes below.
                    using (new FileStream(file.path, FileMode.Open, FileAccess.Write))
                    {
                    }
                }
            }

            DirectoryInfo dirInfo = null;
            //2 check if we recreated all folder
            if (list.Count > 1)
            {
                DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(list[0].path));
                // The folder of the first resource is treated as rebuilt only if it has no
                // subfolders and at most twice as many files as queued resources, e.g. 3 resources
                // allow up to 6 files.
                if (di.Exists && di.GetDirectories().Length == 0 && di.GetFiles().Length <= list.Count * 2)
                {
                    dirInfo = di;
                }
            }
            //3 write everything
            foreach (SavingResource file in list)
            {
                File.WriteAllBytes(file.path, file.content);

                // Without a folder import, each file is imported on its own right after it is
                // written.
                if (dirInfo == null)
                {
                    string path = file.path;
                    if (file.IsPathAbsolute)
                    {
                        path = BGEditorUtility.GetRelativePath(path);
                    }
                    AssetDatabase.ImportAsset(path);
                }
            }
            //4 and folder maybe
            if (dirInfo != null && !FileExport)
            {
                AssetDatabase.ImportAsset(BGEditorUtility.GetRelativePath(dirInfo.FullName),
                    ImportAssetOptions.ImportRecursive);
            }

            //5 post-processing
            foreach (Action action in todo)
            {
                action();
            }

            // Only the resource list is cleared here; registered post-process actions stay in the
            // list.
            list.Clear();
        }

        /// <summary>
        /// Each resource keeps its file name and content but moves into the given folder and is
        /// marked absolute, e.g. "Assets/db/a.bytes" with folder "/out" becomes "/out/a.bytes";
        /// FileExport and post-process actions are not copied.
        /// </summary>
        public BGRepoSavingContext Clone(string folder)
        {
            BGRepoSavingContext clone = new BGRepoSavingContext();

            foreach (SavingResource savingResource in this.list)
            {
                string name = Path.GetFileName(savingResource.path);
                string path = Path.Combine(folder, name);
                clone.Add(new SavingResource(path, savingResource.content, true));
            }
            return clone;
        }
    }
}
