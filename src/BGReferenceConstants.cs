/*
 * Each id is serialized as two fields, a High and a Low part, and these constants give their
 * names.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Serialized field names of the view reference classes (BGViewReference, BGViewEntityReference)</summary>
    public static class BGReferenceConstants
    {
        public const string ViewIdConstraint = "viewIdHigh";
        public const string ViewIdConstraintLong = "viewIdLow";
        public const string IdConstraintUpper = "metaIdHigh";
        public const string IdConstraintLower = "metaIdLow";
        /// <summary>
        /// The MetaConstraint pair names the entity id fields.
        /// </summary>
        public const string MetaConstraintUpper = "entityIdHigh";
        public const string MetaConstraintLower = "entityIdLow";
    }
}
