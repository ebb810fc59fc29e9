namespace BansheeGz.BGDatabase
{
    /// <summary>What a coded field stores for a row: the class of the row's own delegate (instead of the field's)</summary>
    public class BGFieldCodedValue
    {
        private readonly BGField field;
        private readonly BGEntity entity;
        private string delegateClass;

        public BGFieldCodedValue(BGField field, BGEntity entity)
        {
            this.field = field;
            this.entity = entity;
        }

        internal BGFieldCodedValue(BGField field, BGEntity entity, string delegateClass) : this(field, entity)
        {
            this.delegateClass = delegateClass;
        }

        public string DelegateClass
        {
            get { return delegateClass; }
            set
            {
                if (string.Equals(delegateClass, value)) return;
                delegateClass = value;
                if (entity != null && !entity.IsDeleted) field.FireValueChanged(entity);
            }
        }
    }
}
