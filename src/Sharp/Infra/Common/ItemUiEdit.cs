namespace Sharp.Infra.Common
{
    /// <summary>
    /// One entry of an edit form: a single value editor or a group of them, with its label info.
    /// </summary>
    public abstract class ItemUiEdit
    {
        public abstract ValInfo Info { get; }
    }

    /// <summary>
    /// Pairs one value editor with its label info; both are fixed at construction.
    /// </summary>
    public class ValUiEdit : ItemUiEdit
    {
        public override ValInfo Info { get; }

        public virtual IValEdit Edit { get; }

        public ValUiEdit(IValEdit edit, ValInfo info)
        {
            Edit = edit;
            Info = info;
        }
    }

    /// <summary>
    /// Placeholder edit whose Edit and Info always return null, whatever the base holds.
    /// </summary>
    public class NullValUiEdit : ValUiEdit
    {
        public override IValEdit Edit
        {
            get { return null; }
        }

        public override ValInfo Info
        {
            get { return null; }
        }

        public NullValUiEdit() : base(null, null) { }    
    }
}
