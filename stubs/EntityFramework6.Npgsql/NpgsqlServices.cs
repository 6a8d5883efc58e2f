// Stand-in for the Entity Framework 6 provider for PostgreSQL (EntityFramework6.Npgsql), which is
// not served: provider services, manifest and configuration that hand the generated SQL to Npgsql.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml;

namespace Npgsql
{
    /// <summary>Entity Framework provider services for the "Npgsql" ADO.NET provider.</summary>
    public sealed class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        private static NpgsqlProviderManifest _manifest;

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            new NpgsqlSqlGenerator(command).Generate(commandTree);
            return new NpgsqlBufferedCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // This stub always returns the same fixed token and never looks at the connection. The
            // real provider opens the connection if needed and returns the server version it
            // reports.
            return "9.5";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            // This stub ignores manifestToken and keeps one shared manifest for every token. The
            // real provider builds a new manifest from the token it is given.
            return _manifest ?? (_manifest = new NpgsqlProviderManifest());
        }
    }

    /// <summary>Code-based configuration registering Npgsql with Entity Framework.</summary>
    public class NpgsqlEFConfiguration : DbConfiguration
    {
        public NpgsqlEFConfiguration()
        {
            SetProviderFactory("Npgsql", NpgsqlFactory.Instance);
            SetProviderServices("Npgsql", NpgsqlServices.Instance);
        }
    }

    /// <summary>The PostgreSQL store types and their mapping to and from the EDM types.</summary>
    public class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlProviderManifest()
            : base(XmlReader.Create(typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("Npgsql.NpgsqlProviderManifest.xml")))
        {
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // This stub throws for every kind of information requested. The real manifest returns
            // its store schema definition and store schema mapping for those requests, and throws
            // only for kinds it does not know.
            throw new ProviderIncompatibleException("The PostgreSQL provider does not supply " + informationType + ".");
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edm = PrimitiveType.GetEdmPrimitiveType(kind);
            switch (kind)
            {
                case PrimitiveTypeKind.String:
                    int? maxLength = GetInt(storeType, "MaxLength");
                    return maxLength.HasValue && storeType.EdmType.Name == "varchar"
                        ? TypeUsage.CreateStringTypeUsage(edm, true, false, maxLength.Value)
                        : TypeUsage.CreateStringTypeUsage(edm, true, false);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case PrimitiveTypeKind.Decimal:
                    int? precision = GetInt(storeType, "Precision"), scale = GetInt(storeType, "Scale");
                    return precision.HasValue && scale.HasValue
                        ? TypeUsage.CreateDecimalTypeUsage(edm, (byte)precision.Value, (byte)scale.Value)
                        : TypeUsage.CreateDecimalTypeUsage(edm);
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(edm, (byte?)GetInt(storeType, "Precision"));
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            var name = StoreTypeName(kind);
            var store = StoreTypeNameToStorePrimitiveType[name];
            switch (kind)
            {
                case PrimitiveTypeKind.String:
                    int? maxLength = GetInt(edmType, "MaxLength");
                    return maxLength.HasValue
                        ? TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["varchar"], true, false, maxLength.Value)
                        : TypeUsage.CreateStringTypeUsage(store, true, false);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(store, false);
                case PrimitiveTypeKind.Decimal:
                    int? precision = GetInt(edmType, "Precision"), scale = GetInt(edmType, "Scale");
                    return TypeUsage.CreateDecimalTypeUsage(store, (byte)(precision ?? 19), (byte)(scale ?? 4));
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(store, (byte?)GetInt(edmType, "Precision"));
                case PrimitiveTypeKind.DateTimeOffset:
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(store, (byte?)GetInt(edmType, "Precision"));
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(store, (byte?)GetInt(edmType, "Precision"));
                default:
                    return TypeUsage.CreateDefaultTypeUsage(store);
            }
        }

        internal static string StoreTypeName(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return "bool";
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return "int2";
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Single: return "float4";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.Guid: return "uuid";
                case PrimitiveTypeKind.String: return "text";
                case PrimitiveTypeKind.Binary: return "bytea";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.DateTimeOffset: return "timestamptz";
                case PrimitiveTypeKind.Time: return "interval";
                default: throw new NotSupportedException("No PostgreSQL type for " + kind);
            }
        }

        private static int? GetInt(TypeUsage type, string facetName)
        {
            Facet facet;
            if (type.Facets.TryGetValue(facetName, false, out facet) && !facet.IsUnbounded && facet.Value is int)
                return (int)facet.Value;
            if (facet != null && facet.Value is byte)
                return (byte)facet.Value;
            return null;
        }
    }
}
