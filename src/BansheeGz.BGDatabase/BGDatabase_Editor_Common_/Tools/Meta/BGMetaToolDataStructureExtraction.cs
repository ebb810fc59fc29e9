/*
 * A menu tool that opens the fields extraction wizard for the chosen meta, with no state or checks
 * of its own.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolDataStructureExtraction : BGMetaToolA
    {
        public override string Name { get { return Resource.Editor_metaMenu_dataStructureExtraction; } }

        public override void Run(BGMetaEntity meta, UnityEngine.Vector2 currentMousePosition)
        {
            BGFieldsExtractionWizard.Open(meta);
        }
    }
}
