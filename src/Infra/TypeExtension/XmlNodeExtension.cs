/*
 * Finds a direct child node by name, ignoring case and surrounding spaces in the searched name,
 * and returns the first match.
 */
using System.Xml;

namespace Infra.TypeExtension
{
    public static class XmlNodeExtension
    {
        public static XmlNode FindNode(this XmlNode value, string name)
        {
            // An empty name, a null node or a node without children gives null. Deeper descendants
            // are not searched.
            if (string.IsNullOrEmpty(name))
                return null;

            var searchName = name.Trim().ToUpper();

            if (value == null)
                return null;

            if (!value.HasChildNodes)
                return null;

            foreach (XmlNode node in value.ChildNodes)
            {
                if (node.Name.ToUpper() == searchName)
                    return node;
            }

            return null;
        }
    }
}
