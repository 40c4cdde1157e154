/*
 * An edit-form entry that holds an array of child entries and one optional editor of its own, with
 * label info fixed at construction.
 */
using System.ComponentModel;

namespace Sharp.Infra.Common
{
    public class GroupUiEdit : ItemUiEdit
    {
        ItemUiEdit[] _edits;

        ItemUiEdit _edit;

        public PropertyChangedEventHandler OnEditsChanged;

        /// <summary>
        /// Leaves Info null, because the get-only Info can only be assigned in a constructor.
        /// </summary>
        public GroupUiEdit(ItemUiEdit[] edits)
        {
            _edits = edits;
        }

        public GroupUiEdit(ValInfo info, ItemUiEdit[] edits)
        {
            Info = info;
            _edits = edits;
        }

        public override ValInfo Info { get; }

        public virtual ItemUiEdit[] Children
        {
            get { return _edits; }
            set { _edits = value; }
        }
        
        public virtual ItemUiEdit Edit
        {
            get { return _edit; }
            set { _edit = value; }
        }

    }
}
