/*
 * Graph binders table constructor; also keeps the binder in dataBinderBatchGo.
 */
namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGBindersTableGraph
	{
		public BGBindersTableGraph(BGDataBinderBatchGo binder) : base("Graph binders", binder, binder.EnsureGraphBinders)
		{
			dataBinderBatchGo = binder;
		}
	}
}
