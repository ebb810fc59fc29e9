namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I produce custom source code file basing on tables data
    /// </summary>
    public interface BGCodeGeneratorI
    {
        /// <summary>
        /// Should return name of a this generator. This name will be displayed in UI and sent to DataBaseMenusOnClassGeneration when a user clicks on "New code" option
        /// </summary>
        string Name { get; }

        /// <summary>
        /// We have to generate this source using context provided
        /// </summary>
        /// <param name="context">All data needed: tables fields types, table name, etc</param>
        void Generate(BGCodeGeneratorIContext context);
    }
}
