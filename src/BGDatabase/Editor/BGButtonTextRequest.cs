/*
 * Hands entity and field to providers through one shared request object that is reused on every
 * call.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGButtonTextRequest : System.IDisposable
    {
        //singleton
        private static readonly BGButtonTextRequest Instance=new BGButtonTextRequest();
        public BGEntity Entity;
        public BGField Field;

        private BGButtonTextRequest()
        {
        }

        /// <summary>
        /// Get overwrites the shared instance, so a request must be used and disposed before the
        /// next Get. Dispose drops both references.
        /// </summary>
        public static BGButtonTextRequest Get(BGEntity entity, BGField field)
        {
            Instance.Entity = entity;
            Instance.Field = field;
            return Instance;
        }

        public void Dispose()
        {
            Entity = null;
            Field = null;
        }
        

    }
}
