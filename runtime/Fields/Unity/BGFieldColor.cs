/*
 * Registers a color field named "color" in the Unity folder, with all value handling taken from
 * BGFieldColorContract.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Colors</summary>
    [FieldDescriptor(Name = "color", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerColor")]
    public class BGFieldColor : BGFieldColorContract
    {
        public BGFieldColor(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldColor(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
