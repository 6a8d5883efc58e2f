using System;
using System.Linq;
using System.Xml;

namespace GARRALIA.Util
{
    /// <summary>
    /// Deep structural comparison of XML nodes; reads both trees and never changes them.
    /// </summary>
    public static class Xml
    {
        /// <summary>
        /// Two null nodes count as equal; exactly one null counts as different. Names, attributes,
        /// inner text and children must all match.
        /// </summary>
        public static bool IsSame(XmlNode element1, XmlNode element2)
        {
            // Check To See If Either Object Is Null (or both)
            if ((element1 == null || element2 == null) && (element1 != null || element2 != null))
            {
                return false;
            }
            if (element1 == null && element2 == null)
            {
                return true;
            }

            // Check To See If The Xml Node Name Is Equal      
            if (element1.Name != element2.Name)
            {
                return false;
            }

            // Check If Both Or Neither Object Have Attributes
            if ((element1.Attributes == null || element2.Attributes == null) && (element1.Attributes != null || element2.Attributes != null))
            {
                return false;
            }

            // Check To See If The Count Of The Attributes Are Equal    
            if (element1.Attributes != null && element2.Attributes != null && element1.Attributes.Count != element2.Attributes.Count)
            {
                return false;
            }

            // Check If Attribute Values Are the Same
            if (element1.Attributes != null && element2.Attributes != null)
            {
                // Attributes are matched by position, so the same attributes in a different order
                // make the nodes unequal.
                for (var i = 0; i < element1.Attributes.Count; i++)
                {
                    if (element1.Attributes[i].Name != element2.Attributes[i].Name ||
                        element1.Attributes[i].Value != element2.Attributes[i].Value)
                    {
                        return false;
                    }
                }
            }

            // Check If Element Values Are the Same
            if (element1.InnerText != element2.InnerText)
            {
                // InnerText joins all descendant text, so a text difference anywhere ends the
                // check here, before any recursion.
                return false;
            }

            // Finally Check To See If The Child Nodes Are Equal Using Recursion       
            if (element1.ChildNodes == null || element2.ChildNodes == null)
            {
                if (element1.ChildNodes != null || element2.ChildNodes != null)
                {
                    return false;
                }
            }
            else if (element1.ChildNodes.Count != element2.ChildNodes.Count)
            {
                return false;
            }
            else
            {
                // The child counts already match, so indexing element2 by i stays in range.
                for (var i = 0; i < element1.ChildNodes.Count; i++)
                {
                    if (!IsSame(element1.ChildNodes[i], element2.ChildNodes[i]))
                    {
                        return false;
                    }
                }
            }

            // Everything Is Equal!
            return true;
        }
    }
}
