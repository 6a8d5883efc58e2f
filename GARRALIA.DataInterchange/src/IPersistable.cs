/*
 * Saves state as an element of a document; Load restores it.
 */
using System.Xml;
using GARRALIA.Maplib;

namespace GARRALIA.DataInterchange
{
    public interface IPersistable
    {
        XmlElement Save(XmlDocument document);
        void Load(XmlElement savedData);
    }
}
