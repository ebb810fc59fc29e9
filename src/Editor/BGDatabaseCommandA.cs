using System.Linq;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Registered instances act as prototypes: Create gives a fresh command for each parsed line.
	/// </summary>
	public abstract class BGDatabaseCommandA : BGDatabaseCommandI
	{
		protected BGRepo repo;
		protected int line;


		//returns command names. Ex: delete, *server*, *client* server *client* join etc  
		public abstract string[] Identifiers { get; }

		// total number of stages: * - 1, others - 0, etc
		public abstract int Stages { get; }


		public abstract void Execute();

		public abstract BGDatabaseCommandI Create();

		public string Name => string.Join(" ", Identifiers);

		//tokens - may contain other command identifiers
		public virtual void Init(BGRepo repo, int line, string[] tokens)
		{
			this.repo = repo;
			this.line = line;
		}

		/// <summary>
		/// By default any continuation line is rejected. Commands that accept parameters override
		/// this.
		/// </summary>
		public virtual void AddParameters(int line, string tokens)
		{
			throw new BGException("{0}: Unexpected instruction here", line);
		}
	}
}
