// Stand-in for ArcObjects' ESRI.ArcGIS.System (namespace esriSystem), which is not served; only the members this
// project calls. ArcGIS is a host these machines lack: the licence objects (AoInitialize, ESRILicenseInfo) are
// only ever reached through an unregistered class ID, and a licence server stand-in always refuses. Property sets,
// UIDs, memory blobs and variant streams are plain data.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    public interface AoInitialize
    {
        esriLicenseStatus IsProductCodeAvailable(esriLicenseProductCode ProductCode);
        esriLicenseStatus Initialize(esriLicenseProductCode ProductCode);
    }

    public interface ESRILicenseInfo
    {
        esriProductCode DefaultProduct { get; }
    }

    public interface IClone
    {
        IClone Clone();
    }

    public interface IName { }

    public interface IEnumBSTR
    {
        string Next();
        void Reset();
    }

    public interface IPropertySet
    {
        int Count { get; }
        object GetProperty(string Name);
        void SetProperty(string Name, object Value);
        void GetAllProperties(out object names, out object values);
    }

    [ComImport, Guid("F8842F20-BB23-11D0-802B-0000F8037368"), CoClass(typeof(PropertySetClass))]
    public interface PropertySet : IPropertySet { }

    /// <summary>Named values, names compared without case as ArcObjects does.</summary>
    public class PropertySetClass : PropertySet
    {
        readonly List<KeyValuePair<string, object>> _items = new List<KeyValuePair<string, object>>();
        public int Count { get { return _items.Count; } }
        public object GetProperty(string Name)
        {
            int i = _items.FindIndex(p => string.Equals(p.Key, Name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new COMException("Property not found: " + Name);
            return _items[i].Value;
        }
        public void SetProperty(string Name, object Value)
        {
            int i = _items.FindIndex(p => string.Equals(p.Key, Name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) _items.Add(new KeyValuePair<string, object>(Name, Value));
            else _items[i] = new KeyValuePair<string, object>(Name, Value);
        }
        public void GetAllProperties(out object names, out object values)
        {
            names = _items.ConvertAll(p => p.Key).ToArray();
            values = _items.ConvertAll(p => p.Value).ToArray();
        }
    }

    [ComImport, Guid("B3F8FEAF-E7F4-4ACD-B8A3-D3B8A5A7B5A5"), CoClass(typeof(MemoryBlobStreamClass))]
    public interface MemoryBlobStream : IMemoryBlobStreamVariant { }

    /// <summary>A blob held in memory; the variant form is a byte array.</summary>
    public class MemoryBlobStreamClass : MemoryBlobStream
    {
        byte[] _data = new byte[0];
        public void ExportToVariant(out object Value) { Value = (byte[])_data.Clone(); }
        public void ImportFromVariant(object Value) { _data = (byte[])((byte[])Value).Clone(); }
    }
}

namespace ESRI.ArcGIS.esriSystem
{
    public enum esriExtensionState
    {
        esriESEnabled = 1,
        esriESDisabled = 2,
        esriESUnavailable = 4,
    }

    /// <summary>An extension the host (ArcMap) creates, starts with its application and shuts down.</summary>
    public interface IExtension
    {
        string Name { get; }
        void Startup(ref object initializationData);
        void Shutdown();
    }

    public interface IExtensionConfig
    {
        string ProductName { get; }
        string Description { get; }
        esriExtensionState State { get; set; }
    }

    public interface UID
    {
        object Value { get; set; }
    }

    /// <summary>A class identifier given as "{guid}" text.</summary>
    public class UIDClass : UID
    {
        public object Value { get; set; }
    }

    /// <summary>The stream the host hands an extension to read and write its part of a document.</summary>
    public interface IVariantStream
    {
        object Read();
        void Write(object Value);
    }

    public interface IPersistVariant
    {
        UID ID { get; }
        void Load(IVariantStream Stream);
        void Save(IVariantStream Stream);
    }
}
