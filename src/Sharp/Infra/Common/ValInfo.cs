/*
 * Label, description and category for an editable value, fixed once built; every argument defaults
 * to null, so new ValInfo() holds three nulls.
 */
namespace Sharp.Infra.Common
{
    public class ValInfo
    {
        public readonly string Label;

        public readonly string Description;

        public readonly string Category;

        public ValInfo(string label = null, string description = null, string category = null)
        {
            Label = label;
            Description = description;
            Category = category;
        }
    }
}
