// Stand-in for ArcObjects' ESRI.ArcGIS.Geometry, which is not served: interop types formerly embedded in 022 (GARRALIA.DataInterchange.ArcGIS), moved here so each type is defined once.
#pragma warning disable
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport]
    [Guid("7B91FF70-53A9-11D0-A8F3-00608C85EDE5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IESRIShape
    {
        void ImportFromESRIShape([In][Out] ref int byteCountInOut, [In] ref byte byteBuffer);
    }


    [ComImport]
    [Guid("C90EE28C-01AF-11D4-9F6C-00C04F6BDD7F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IESRIShape2 : IESRIShape
    {
        int ESRIShapeSize { get; }

        void ExportToESRIShapeEx2(int exportFlags, [In][Out] ref int byteCountInOut, out byte byteBuffer);
    }

    [ComImport]
    [Guid("4CF93638-EB81-11D2-9F2D-00C04F6BC8E8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumVertex
    {
        void Next([MarshalAs(UnmanagedType.Interface)] out IPoint outVertex, out int outPartIndex, out int vertexIndex);
    }

    [ComImport]
    [Guid("1B077914-38C5-11D0-92D2-00805F7C28B0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnvelope : IGeometry
    {
        new ISpatialReference SpatialReference { [return: MarshalAs(UnmanagedType.Interface)] get; [param: MarshalAs(UnmanagedType.Interface)] set; }

        new bool IsEmpty { get; }

        new void Project([MarshalAs(UnmanagedType.Interface)] ISpatialReference newReferenceSystem);

        double Width { get; set; }

        double Height { get; set; }

        IPoint UpperLeft { [return: MarshalAs(UnmanagedType.Interface)] get; [param: MarshalAs(UnmanagedType.Interface)] set; }

        IPoint LowerRight { [return: MarshalAs(UnmanagedType.Interface)] get; [param: MarshalAs(UnmanagedType.Interface)] set; }

        double XMin { get; set; }

        double YMin { get; set; }

        double XMax { get; set; }

        double YMax { get; set; }
    }

    [ComImport]
    [Guid("9273BB60-C611-11D2-BD08-0000F875BCCE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGeoTransformation : ITransformation
    {
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
    }

    [ComImport]
    [Guid("0049530E-E3EC-11D3-9F62-00C04F6BDD7F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGeoTransformationOperationSet
    {
        void Set(esriTransformDirection direction, [MarshalAs(UnmanagedType.Interface)] IGeoTransformation transformation);
    }

    /// <summary>
    /// ArcObjects' IGeometry also has members such as Dimension, SetEmpty and QueryEnvelope, which
    /// this declaration leaves out. An interface marked InterfaceIsIUnknown binds its methods to
    /// vtable slots in declaration order, so these members sit in different slots than in the real
    /// type library.
    /// </summary>
    [ComImport]
    [Guid("1B07790D-38C5-11D0-92D2-00805F7C28B0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGeometry
    {
        esriGeometryType GeometryType { get; }

        ISpatialReference SpatialReference { [return: MarshalAs(UnmanagedType.Interface)] get; [param: MarshalAs(UnmanagedType.Interface)] set; }

        bool IsEmpty { get; }

        IEnvelope Envelope { [return: MarshalAs(UnmanagedType.Interface)] get; }

        void Project([MarshalAs(UnmanagedType.Interface)] ISpatialReference newReferenceSystem);
    }

    /// <summary>
    /// ArcObjects' IPointCollection also has Point, AddPoint and many other members; here only
    /// PointCount and EnumVertices are declared.
    /// </summary>
    [ComImport]
    [Guid("DE08A214-4FC2-11D1-834E-0000F8775BE9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPointCollection
    {
        int PointCount { get; }

        IEnumVertex EnumVertices { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [Guid("4434D680-F4DA-11D1-BCA6-0000F875BCCE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpatialReference : ISpatialReferenceInfo
    {
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport]
    [Guid("6CD10B60-C4F6-11D1-BC92-0000F875BCCE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpatialReferenceFactory
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int pcsType);

        [return: MarshalAs(UnmanagedType.Interface)]
        IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType);
    }

    [ComImport]
    [Guid("1F050200-DA7F-11D3-9F60-00C04F6BDD7F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpatialReferenceFactory2 : ISpatialReferenceFactory
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        ITransformation CreateGeoTransformation(int gTransformationType);

        IGeoTransformationOperationSet GeoTransformationDefaults { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
