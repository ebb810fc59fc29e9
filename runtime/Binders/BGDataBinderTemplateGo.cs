namespace BansheeGz.BGDatabase
{
    /// <summary>Binds a text built from a template with database values (see BGDBTemplate)</summary>
    public class BGDataBinderTemplateGo : BGDataBinderSingleGoA<BGDBTemplate>
    {
        public string Template
        {
            get { return Binder.Template; }
            set { Binder.Template = value; }
        }
    }
}
