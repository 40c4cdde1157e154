/*
 * Holds a value/description pair and a checked flag for a selectable entry. The value is stored as
 * text: ValueAsInt converts it both ways, and FromEnum builds an item from an enum member's
 * integer value and its DescriptionEnum text.
 */
using Constants.Enumeration;
using System;

namespace Infra.Type
{
    public class SelectItem
    {
        private string value;
        private string description;

        public SelectItem()
        {
            ItemChecked = false;
        }

        public SelectItem(int value, string description)
        {
            ItemChecked = false;
            this.value = value.ToString();
            this.description = description;
        }

        public SelectItem(string value, string description)
        {
            ItemChecked = false;
            this.value = value;
            this.description = description;
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
        public int ValueAsInt
        {
            // The getter reads the stored text through MyInteger.FromString; the setter stores the
            // int's string form.
            get { return Infra.TypeExtension.MyInteger.FromString(value); }
            set { this.value = Convert.ToString(value); }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool ItemChecked { get; set; }

        public static SelectItem FromEnum(object enumValue)
        {

            // Null or a non-enum argument gives null.
            if (!(enumValue is Enum))
                return null;

            var selectItem = new SelectItem();
            // Unboxing to int succeeds only for enums whose underlying type is int; any other
            // throws InvalidCastException.
            selectItem.value = ((int)enumValue).ToString();
            selectItem.description = DescriptionEnum.GetDescription((Enum)enumValue);

            return selectItem;

        }

    }
}
