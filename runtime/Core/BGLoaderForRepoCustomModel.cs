/*
 * Returns the content bytes of the model's database, or null when the model holds no database; the
 * model is given at construction and read on each Load.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Loads the database from the content set by BGRepo.SetDefaultRepoContentModel</summary>
    internal sealed class BGLoaderForRepoCustomModel : BGLoaderForRepoA
    {
        private readonly BGRepoCustomLoaderModel model;

        internal BGLoaderForRepoCustomModel(BGRepoCustomLoaderModel model)
        {
            this.model = model;
        }

        public override string Name
        {
            get { return "Custom location"; }
        }

        internal override byte[] Load()
        {
            return model.Database?.Content;
        }
    }
}
