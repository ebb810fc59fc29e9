using System;
using System.Collections.Generic;
using System.Text;
using BansheeGz.BGDatabase;
using UnityEditor;
#if UNITY_2019_1_OR_NEWER
using UnityEditor.UIElements;
using UnityEngine.UIElements;

#endif
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGRepoWindowCodeGen
    {
        public void Gui(BGRepoWindow window)
        {
            if (!BGRepo.Ok) return;

            var codeGenAddon = IsGeneratingForCodeGenAddon;
            var monoBehaviour = false;
            var mmo = false;
            var bolt = false;
            var playMaker = false;
            var flowCanvas = false;
            var behaviour = false;

            if (BGSettingsEditor.Ok && BGSettingsEditor.Model != null)
            {
                monoBehaviour = IsGeneratingForMonoBehavior;
                mmo = IsGeneratingForMT;
                bolt = IsGeneratingForBolt;
                playMaker = IsGeneratingForPlaymaker;
                flowCanvas = IsGeneratingForFlowCanvas;
                behaviour = IsGeneratingForBehaviour;
            }

            if (!(codeGenAddon || monoBehaviour || mmo || bolt || playMaker || flowCanvas || behaviour)) return;

            var builder = new StringBuilder(BGRepoWindow.FieldGenerator);
            var i = 1;


            if (codeGenAddon) Add(builder, BGRepoWindow.FieldGenerator_codeGenAddon, ref i);
            if (monoBehaviour) Add(builder, BGRepoWindow.FieldGenerator_MonoBehaviour, ref i);
            if (mmo) Add(builder, BGRepoWindow.FieldGenerator_MT, ref i);
            if (bolt) Add(builder, BGRepoWindow.FieldGenerator_bolt, ref i);
            if (playMaker) Add(builder, BGRepoWindow.FieldGenerator_playMaker, ref i);
            if (flowCanvas) Add(builder, BGRepoWindow.FieldGenerator_flowCanvas, ref i);
            if (behaviour) Add(builder, BGRepoWindow.FieldGenerator_behaviour, ref i);

            if (!BGEditorUtility.Button(
                new GUIContent(BGRepoWindow.FieldGenerator_Label, builder.ToString()), 69))
                return;

            BGEditorUtility.ExitIf(window.RepoChanged, BGRepoWindow.FieldGenerator_Repo);
            BGEditorUtility.ExitIf(window.SettingsChanged, BGRepoWindow.FieldGenerator_Settings);

            BGCodeGeneratorI current = null;
            

            BGEditorUtility.CatchException(() =>
            {
                CheckConflicts();

                var codeGeneratorIContext = new BGCodeGeneratorIContext(new List<string>());

                if (codeGenAddon) Run(ref current, BGRepo.I.Addons.Get<BGAddonCodeGen>().GeneratorClass, codeGeneratorIContext);
                if (monoBehaviour) Run(ref current, BGSettingsEditor.Model.CodeGenMonoBehaviorClasses.GeneratorClass, codeGeneratorIContext);
                if (mmo) Run(ref current, BGSettingsEditor.Model.CodeGenMT.GeneratorClass, codeGeneratorIContext);
                if (bolt) Run(ref current, BGSettingsEditor.Model.CodeGenBolt.GeneratorClass, codeGeneratorIContext);
                if (playMaker) Run(ref current, BGSettingsEditor.Model.CodeGenPlaymaker.GeneratorClass, codeGeneratorIContext);
                if (flowCanvas) Run(ref current, BGSettingsEditor.Model.CodeGenFlowCanvas.GeneratorClass, codeGeneratorIContext);
                if (behaviour) Run(ref current, BGSettingsEditor.Model.CodeGenBehavior.GeneratorClass, codeGeneratorIContext);

                codeGeneratorIContext.ReImport();

                BGEditorUtility.ExitOk(BGRepoWindow.FieldGenerator_Finished);
            }, null, exception =>
                current == null
                    ? exception.Message
                    : BGRepoWindow.FieldGenerator_Generator + current.Name + BGRepoWindow.FieldGenerator_Issues +
                      exception.Message, true);
        }


        private static void Add(StringBuilder builder, string what, ref int index)
        {
            builder.Append(Environment.NewLine).Append(index++).Append(')').Append(what);
        }

        private static void Run(ref BGCodeGeneratorI generatorCurrent, string generatorClass,
            BGCodeGeneratorIContext context)
        {
            generatorCurrent = null;

            var instance = BGUtil.Create<BGCodeGeneratorI>(generatorClass);
            BGEditorUtility.ExitIf(instance == null, BGRepoWindow.FieldGenerator_CantLoad, generatorClass);

            generatorCurrent = instance;

            instance.Generate(context);
        }

        public static bool IsGeneratingForCodeGenAddon
        {
            get
            {
                var codeGenAddon = BGRepo.I.Addons.Get<BGAddonCodeGen>();
                if (codeGenAddon == null) return false;
                return (!string.IsNullOrEmpty(codeGenAddon.GeneratorClass)) &&
                       (!string.IsNullOrEmpty(codeGenAddon.SourceFile));
            }
        }

        public static bool IsGeneratingForMonoBehavior =>
            BGSettingsEditor.Model.CodeGenMonoBehaviorClasses != null &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenMonoBehaviorClasses.SourceFolder) &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenMonoBehaviorClasses.GeneratorClass);

        public static bool IsGeneratingForMT =>
            BGRepo.I.Addons.Has<BGAddonMT>() &&
            BGSettingsEditor.Model.CodeGenMT != null &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenMT.SourceFile) &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenMT.GeneratorClass);

        public static bool IsGeneratingForBolt =>
            BGSettingsEditor.Model.CodeGenBolt != null &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenBolt.SourceFile) &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenBolt.GeneratorClass);

        public static bool IsGeneratingForPlaymaker =>
            BGSettingsEditor.Model.CodeGenPlaymaker != null &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenPlaymaker.SourceFile) &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenPlaymaker.GeneratorClass);

        public static bool IsGeneratingForFlowCanvas =>
            BGSettingsEditor.Model.CodeGenFlowCanvas != null &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenFlowCanvas.SourceFile) &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenFlowCanvas.GeneratorClass);

        public static bool IsGeneratingForBehaviour =>
            BGSettingsEditor.Model.CodeGenBehavior != null &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenBehavior.SourceFile) &&
            !string.IsNullOrEmpty(BGSettingsEditor.Model.CodeGenBehavior.GeneratorClass);


        public static void CheckConflicts()
        {
            var set = new Dictionary<Tuple<string, string, bool>, string>();

            if (IsGeneratingForCodeGenAddon)
            {
                var settings = BGRepo.I.Addons.Get<BGAddonCodeGen>();
                BGAdd(set, settings.Package, settings.ClassesNamePrefix,
                    settings.ClassesNameAffixMode == BGClassNameAffixMode.Prefix, BGRepoWindow.FieldGenerator_codeGenAddonSettings);
            }

            if (IsGeneratingForMonoBehavior)
                BGAdd(set, BGSettingsEditor.Model.CodeGenMonoBehaviorClasses.Package,
                    BGSettingsEditor.Model.CodeGenMonoBehaviorClasses.ClassesNamePrefix,
                    BGSettingsEditor.Model.CodeGenMonoBehaviorClasses.ClassesNameAffixMode ==
                    BGClassNameAffixMode.Prefix, BGRepoWindow.FieldGenerator_MonoBehaviourSettings);

            if (IsGeneratingForMT) BGAdd(set, BGSettingsEditor.Model.CodeGenMT.Package,
                BGSettingsEditor.Model.CodeGenMT.ClassesNamePrefix,
                BGSettingsEditor.Model.CodeGenMT.ClassesNameAffixMode == BGClassNameAffixMode.Prefix,
                BGRepoWindow.FieldGenerator_MTSettings);

            if (IsGeneratingForBolt) BGAdd(set, BGSettingsEditor.Model.CodeGenBolt.Package,
                BGSettingsEditor.Model.CodeGenBolt.ClassesNamePrefix,
                BGSettingsEditor.Model.CodeGenBolt.ClassesNameAffixMode == BGClassNameAffixMode.Prefix,
                BGRepoWindow.FieldGenerator_boltSettings);

            if (IsGeneratingForPlaymaker)
                BGAdd(set, BGSettingsEditor.Model.CodeGenPlaymaker.Package,
                    BGSettingsEditor.Model.CodeGenPlaymaker.ClassesNamePrefix,
                    BGSettingsEditor.Model.CodeGenPlaymaker.ClassesNameAffixMode == BGClassNameAffixMode.Prefix,
                    BGRepoWindow.FieldGenerator_playMaker);

            if (IsGeneratingForFlowCanvas)
                BGAdd(set, BGSettingsEditor.Model.CodeGenFlowCanvas.Package,
                    BGSettingsEditor.Model.CodeGenFlowCanvas.ClassesNamePrefix,
                    BGSettingsEditor.Model.CodeGenFlowCanvas.ClassesNameAffixMode ==
                    BGClassNameAffixMode.Prefix, BGRepoWindow.FieldGenerator_flowCanvas);

            if (IsGeneratingForBehaviour)
                BGAdd(set, BGSettingsEditor.Model.CodeGenBehavior.Package,
                    BGSettingsEditor.Model.CodeGenBehavior.ClassesNamePrefix,
                    BGSettingsEditor.Model.CodeGenBehavior.ClassesNameAffixMode ==
                    BGClassNameAffixMode.Prefix, BGRepoWindow.FieldGenerator_behaviourSettings);
        }

        private static void BGAdd(Dictionary<Tuple<string, string, bool>, string> set, string package,
            string prefix, bool isPrefix, string setting)
        {
            var key = new Tuple<string, string, bool>(package ?? "", prefix ?? "", isPrefix);
            if (!set.TryAdd(key, setting))
                throw new Exception(BGRepoWindow.FieldGenerator_Conflict + set.Get(key) + BGRepoWindow.FieldGenerator_Or +
                                    setting + BGRepoWindow.FieldGenerator_Package + key.Item1 +
                                    BGRepoWindow.FieldGenerator_NamingPrefix + key.Item2 + BGRepoWindow.FieldGenerator_Setting);
        }
    }
}
