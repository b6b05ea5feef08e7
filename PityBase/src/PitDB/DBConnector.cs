using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Mapping.ByCode;
using NHibernate.Linq;
using NHibernate.Tool.hbm2ddl;
using PitDB.Mapping;
using PitDB.Model;

namespace PitDB
{
   /// <summary>
   /// NHibernate's driver for SQLite through Mono's own provider, Mono.Data.Sqlite.
   /// </summary>
   public class MonoSqliteDriver : ReflectionBasedDriver
   {
      public MonoSqliteDriver()
         : base( "Mono.Data.Sqlite", typeof( SqliteConnection ).Assembly.FullName, typeof( SqliteConnection ).FullName, typeof( SqliteCommand ).FullName )
      {
      }

      public override bool UseNamedPrefixInSql { get { return true; } }

      public override bool UseNamedPrefixInParameter { get { return true; } }

      public override string NamedPrefix { get { return "@"; } }

      public override bool SupportsMultipleOpenReaders { get { return false; } }
   }

   /// <summary>
   /// The local database of the sent sets, a SQLite file in the user's application-data folder,
   /// made with its table on first use.
   /// </summary>
   public static class DBConnector
   {
      public static string PlikBazy = Path.Combine( System.Environment.GetFolderPath( System.Environment.SpecialFolder.ApplicationData ), "PitScan2018", "PitScan2018.db" );

      private static ISessionFactory m_factory;

      public static ISession NewSession()
      {
         if ( m_factory == null )
         {
            Directory.CreateDirectory( Path.GetDirectoryName( PlikBazy ) );
            Configuration cfg = new Configuration();
            cfg.DataBaseIntegration( db =>
            {
               db.Driver<MonoSqliteDriver>();
               db.Dialect<SQLiteDialect>();
               db.ConnectionString = "Data Source=" + PlikBazy + ";Version=3";
            } );
            ModelMapper mapper = new ModelMapper();
            mapper.AddMapping<ZestawyMap>();
            cfg.AddMapping( mapper.CompileMappingForAllExplicitlyAddedEntities() );
            new SchemaUpdate( cfg ).Execute( false, true );
            m_factory = cfg.BuildSessionFactory();
         }
         return m_factory.OpenSession();
      }

      /// <summary>
      /// The sets in the database, the last sent first.
      /// </summary>
      public static List<Zestawy> Zestawy()
      {
         using ( ISession session = NewSession() )
            return session.Query<Zestawy>().OrderByDescending( z => z.Id ).ToList();
      }
   }
}
