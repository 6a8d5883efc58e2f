/*
 * Entity Framework context that maps the state machine entities onto tables in a configurable
 * schema, with table and column names run through the database type's ApplyConvention. GetContext
 * builds a provider connection from a DbProviderFactory and hands it to the protected constructor.
 * The constructor stores the schema and database type, which OnModelCreating reads when the model
 * is built. SaveChanges logs failures and rethrows them as FieldServerException, and
 * ValidateConnection probes every mapped set to report whether the schema can be reached.
 */
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;
using System;
using System.Linq;

namespace GARRALIA.FieldServer.StateMachine
{
   public class AdoStateMachineStorageContainer : DbContext
   {
      /// <summary>
      /// Used as the default schema and as the schema of every table mapping in OnModelCreating.
      /// </summary>
      private string _schema;
      /// <summary>
      /// Supplies ApplyConvention, which is applied to every table name and to every column name in
      /// the model.
      /// </summary>
      private DatabaseType _dbType;

      /// <summary>
      /// The connection string is set on a fresh provider connection, and the connection is not
      /// opened here.
      /// </summary>
      public static AdoStateMachineStorageContainer GetContext(string connectionString, string schema, DbProviderFactory factory, DatabaseType dbType)
      {
         var connection = factory.CreateConnection();
         connection.ConnectionString = connectionString;
         return new AdoStateMachineStorageContainer(connection, schema, dbType);
      }

      /// <summary>
      /// Passing true gives the context ownership of the connection, so disposing the context also
      /// disposes the connection.
      /// </summary>
      protected AdoStateMachineStorageContainer(DbConnection connection, string schema, DatabaseType dbType)
       : base(connection, true)
      {
         // A null initializer stops EF from creating or checking the database, so the tables must
         // already exist.
         Database.SetInitializer<AdoStateMachineStorageContainer>(null);
         _schema = schema;
         _dbType = dbType;
      }

      /// <summary>
      /// Logs one event per key property of the entity's set, as the type name, a space and the key
      /// name; for OUT_OF_SYNC_FEATURE that is the type name followed by FEATURE_ID.
      /// </summary>
      public void LogInfo<TEntity>() where TEntity : class
      {
         var os = (this as IObjectContextAdapter).ObjectContext.CreateObjectSet<TEntity>();
         var es = os.EntitySet;
         var keys = es.ElementType.KeyMembers.Select(k => k.Name).ToList();
         foreach (var b in keys)
         {
            Logger.LogEvent(typeof(TEntity).ToString() + " " + b);
         }
      }

      public virtual DbSet<FEATURE> Features { get; set; }
      public virtual DbSet<FEATURESTATE> FeatureStates { get; set; }
      public virtual DbSet<PROCESSINGNOTE> ProcessingNotes { get; set; }
      public virtual DbSet<STATE> States { get; set; }
      public virtual DbSet<TEAM> Teams { get; set; }
      public virtual DbSet<FEATURESPEC> FeatureSpecs { get; set; }
      public virtual DbSet<TRANSITIONSPEC> TransitionSpecs { get; set; }
      public virtual DbSet<WORKFLOW> Workflows { get; set; }
      public virtual DbSet<BUNDLE> Bundles { get; set; }
      public virtual DbSet<CURRENT_FEATURE> Current_Features { get; set; }
      public virtual DbSet<CURRENT_TEMP_FEATURE> Current_Temp_Features { get; set; }
      public virtual DbSet<OUT_OF_SYNC_FEATURE> OutOfSyncFeatures { get; set; }
      public virtual DbSet<QUERY_SET> QuerySets { get; set; }
      public virtual DbSet<QUERY_SET_FEATURE> QuerySetFeatures { get; set; }

      public override int SaveChanges()
      {
         try
         {
            // The 3600-second (one hour) timeout is set on the context, so it also applies to
            // later commands on this instance.
            Database.CommandTimeout = 3600;
            return base.SaveChanges();
         }
         catch (DbEntityValidationException ex)
         {
            // Validation failures get all their messages joined into the wrapper's text, and both
            // the original and the wrapper are logged before the wrapper is thrown.
            string errorMessages = AdoStateMachineStorageContainer.getValidationErrors(ex);
            var x = new FieldServerException("AdoStateMachineStorageContainer: Error saving changes to DB: " + errorMessages, ex);
            Logger.LogError(ex);
            Logger.LogError(x);
            throw x;
         }
         catch (Exception e)
         {
            // The exception thrown from the validation catch does not reach this clause; any other
            // failure is logged and rethrown as a FieldServerException with the same message.
            var fex = new FieldServerException(e.Message, e);
            Logger.LogError(e);
            throw fex;
         }
      }

      /// <summary>
      /// Flattens every validation message of every entity into one array and joins them with CRLF,
      /// so messages A and B give "A\r\nB". The length check is needed because Aggregate without a
      /// seed throws on an empty sequence, so no messages gives an empty string.
      /// </summary>
      internal static string getValidationErrors(DbEntityValidationException ex)
      {
         var errorMessages = "";
         var errors = ex.EntityValidationErrors.Select(err => err.ValidationErrors.Select(verr => verr.ErrorMessage)).SelectMany(err => err).ToArray();
         if (errors.Length > 0)
         {
            errorMessages = errors.Aggregate((one, two) => one + "\r\n" + two);
         }
         return errorMessages;
      }

      /// <summary>
      /// Reads at most one row from each of the fourteen mapped sets and discards the rows, so a
      /// missing table or column makes a query throw. That turns into the failure message. Errors
      /// are logged, not thrown, and both messages start with a newline.
      /// </summary>
      public string ValidateConnection()
      {
         try
         {
            var ef = this;
            var Bundles = ef.Bundles.FirstOrDefault();
            var Current_Features = ef.Current_Features.FirstOrDefault();
            var Current_Temp_Features = ef.Current_Temp_Features.FirstOrDefault();
            var Features = ef.Features.FirstOrDefault();
            var FeatureSpecs = ef.FeatureSpecs.FirstOrDefault();
            var FeatureStates = ef.FeatureStates.FirstOrDefault();
            var OutOfSyncFeatures = ef.OutOfSyncFeatures.FirstOrDefault();
            var ProcessingNotes = ef.ProcessingNotes.FirstOrDefault();
            var QuerySetFeatures = ef.QuerySetFeatures.FirstOrDefault();
            var QuerySets = ef.QuerySets.FirstOrDefault();
            var States = ef.States.FirstOrDefault();
            var Teams = ef.Teams.FirstOrDefault();
            var TransitionSpecs = ef.TransitionSpecs.FirstOrDefault();
            var Workflows = ef.Workflows.FirstOrDefault();
            return "\nState machine connection succeeded.";
         }
         catch (Exception ex)
         {
            Logger.LogError("Error validating state machine schema. ", ex);
            return "\nValidating state machine tables failed. See Event Viewer for additional details.";
         }
      }

      protected override void OnModelCreating(DbModelBuilder modelBuilder)
      {
         var schema = _schema;
         // Every DateTime property is mapped with precision 6, that is, six fractional-second
         // digits.
         modelBuilder.Properties<DateTime>()
           .Configure(config =>
           {
              config.HasPrecision(6);
           });

         modelBuilder.HasDefaultSchema(_schema);

         // Each entity maps to a fixed base table name passed through ApplyConvention. TEAM,
         // BUNDLE, CURRENT_TEMP_FEATURE, OUT_OF_SYNC_FEATURE and both query set entities map to
         // tables whose names contain TEMP.
         modelBuilder.Entity<FEATURE>()
           .ToTable(_dbType.ApplyConvention("CP_FEATURE"), schema);
         modelBuilder.Entity<FEATURESTATE>()
           .ToTable(_dbType.ApplyConvention("CP_FEATURESTATE"), schema);
         modelBuilder.Entity<PROCESSINGNOTE>()
           .ToTable(_dbType.ApplyConvention("CP_PROCESSINGNOTE"), schema);
         modelBuilder.Entity<STATE>()
           .ToTable(_dbType.ApplyConvention("CP_STATE"), schema);
         modelBuilder.Entity<TEAM>()
           .ToTable(_dbType.ApplyConvention("CP_TEMP_TEAM"), schema);
         modelBuilder.Entity<FEATURESPEC>()
           .ToTable(_dbType.ApplyConvention("CP_FEATURESPEC"), schema);
         modelBuilder.Entity<TRANSITIONSPEC>()
           .ToTable(_dbType.ApplyConvention("CP_TRANSITIONSPEC"), schema);
         modelBuilder.Entity<WORKFLOW>()
           .ToTable(_dbType.ApplyConvention("CP_WORKFLOW"), schema);
         modelBuilder.Entity<BUNDLE>()
           .ToTable(_dbType.ApplyConvention("CP_TEMP_BUNDLE"), schema);
         modelBuilder.Entity<CURRENT_FEATURE>()
           .ToTable(_dbType.ApplyConvention("CP_CURRENT_FEATURES"), schema);
         modelBuilder.Entity<CURRENT_TEMP_FEATURE>()
           .ToTable(_dbType.ApplyConvention("CP_TEMP_CURRENT_FEATURE"), schema);
         modelBuilder.Entity<OUT_OF_SYNC_FEATURE>()
           .ToTable(_dbType.ApplyConvention("CP_TEMP_FEATURE_TO_SYNC"), schema);
         modelBuilder.Entity<QUERY_SET>()
           .ToTable(_dbType.ApplyConvention("CP_TEMP_QUERYSET"), schema);
         modelBuilder.Entity<QUERY_SET_FEATURE>()
           .ToTable(_dbType.ApplyConvention("CP_TEMP_QUERYSET_FEATURE"), schema);
         // Cascade delete is turned off on the required relationships here and below, so dependent
         // rows must be removed before their parent is deleted.
         modelBuilder.Entity<FEATURE>()
           .HasMany(e => e.FEATURESTATEs)
           .WithRequired(e => e.FEATURE)
           .HasForeignKey(e => e.FEATURE_ID)
           .WillCascadeOnDelete(false);

         modelBuilder.Entity<FEATURE>()
           .HasMany(e => e.PROCESSINGNOTEs)
           .WithRequired(e => e.FEATURE)
           .HasForeignKey(e => e.FEATURE_ID)
           .WillCascadeOnDelete(false);

         // TEAM shares its primary key with FEATURE: FEATURE_ID is both key and foreign key,
         // giving each feature zero or one TEAM row.
         modelBuilder.Entity<TEAM>()
           .HasKey(e => e.FEATURE_ID)
           .HasRequired(t => t.FEATURE)
           .WithOptional(f => f.TEAM);

         // BUNDLE_ID on a feature state is optional, so a state can exist without a bundle.
         modelBuilder.Entity<BUNDLE>()
           .HasKey(e => e.ID)
           .HasMany(e => e.FEATURESTATEs)
           .WithOptional(e => e.BUNDLE)
           .HasForeignKey(e => e.BUNDLE_ID)
           .WillCascadeOnDelete(false);

         modelBuilder.Entity<STATE>()
           .HasMany(e => e.FEATURESTATEs)
           .WithRequired(e => e.STATE)
           .HasForeignKey(e => e.STATE_ID)
           .WillCascadeOnDelete(false);

         // A transition spec points to its STATE through FROM_STATE_ID, the state it leaves, not
         // through a STATE_ID column.
         modelBuilder.Entity<STATE>()
           .HasMany(e => e.TRANSITIONSPECs)
           .WithRequired(e => e.STATE)
           .HasForeignKey(e => e.FROM_STATE_ID)
           .WillCascadeOnDelete(false);

         modelBuilder.Entity<FEATURESPEC>()
           .HasMany(e => e.FEATUREs)
           .WithRequired(e => e.FEATURESPEC)
           .HasForeignKey(e => e.FEATURESPEC_ID)
           .WillCascadeOnDelete(false);

         // There is no WillCascadeOnDelete call here, so EF's convention applies, and that
         // convention does not cascade optional relationships.
         modelBuilder.Entity<WORKFLOW>()
           .HasMany(e => e.TRACKEDFEATUREs)
           .WithOptional(e => e.WORKFLOW)
           .HasForeignKey(e => e.WORKFLOW_ID);

         modelBuilder.Entity<WORKFLOW>()
           .HasMany(e => e.TRANSITIONSPECs)
           .WithRequired(e => e.WORKFLOW)
           .HasForeignKey(e => e.WORKFLOW_ID)
           .WillCascadeOnDelete(false);
         // Every property's column name becomes its CLR property name passed through
         // ApplyConvention, so column names follow the same rule as table names.
         modelBuilder.Properties()
           .Configure(c => c.HasColumnName(_dbType.ApplyConvention(c.ClrPropertyInfo.Name)));
      }
   }
}
