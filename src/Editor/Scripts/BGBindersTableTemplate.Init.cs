/*
 * Template binders table constructor, rows from binder.EnsureTemplateBinders.
 */
namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGBindersTableTemplate
	{
		public BGBindersTableTemplate(BGDataBinderBatchGo binder) : base("Template binders", binder, binder.EnsureTemplateBinders)
		{
		}
	}
}
