namespace Sharp.Infra.Common
{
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
