namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I am a command line utility attached to UI button. I can override other database settings, etc
    /// </summary>
    public interface BGDatabaseCommandI
    {
        /// <summary>
        /// Identifiers of a command. Put them to BGDatabaseCommand.Identifiers of a BGDatabaseCommand for each command
        /// </summary>
        string[] Identifiers { get; }

        /// <summary>
        /// Name of a command. Will be a name of a command section in a dropdown list
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Number of executions needed to complete actions. Some actions are to complicated to complete in a single step
        /// </summary>
        int Stages { get; }

        /// <summary>
        /// Execute stage
        /// </summary>
        void Execute();

        /// <summary>
        /// Initialize from a commandline. The first token in tokens is an identifier of the command, others are parameters or argument to command identifier
        /// </summary>
        /// <param name="repo">Current editor repository</param>
        /// <param name="line">line for a command line in the editor text area</param>
        /// <param name="tokens">array with words</param>
        void Init(BGRepo repo, int line, string[] tokens);

        /// <summary>
        /// Given a part of a command line, I transform this null into parameters. For example I may need a table name or entity name. I probably want to add the same token for each command occurence, but with different value.
        /// I will be called right before Init() in a constructor section 
        /// </summary>
        /// <param name="line">current line for a command line in the editor text area</param>
        /// <param name="tokens">token to process</param>
        void AddParameters(int line, string tokens);


        /// <summary>
        /// Create instance of this command.
        /// </summary>
        BGDatabaseCommandI Create();
    }
}
