using NHibernate;
using NHibernate.Mapping.ByCode;
using NHibernate.Mapping.ByCode.Conformist;
using PitDB.Model;

namespace PitDB.Mapping
{
   /// <summary>
   /// The table of the sent sets.
   /// </summary>
   public class ZestawyMap : ClassMapping<Zestawy>
   {
      public ZestawyMap()
      {
         Table( "Zestawy" );
         // Native lets SQLite assign the Id when a row is inserted.
         Id( z => z.Id, m => m.Generator( Generators.Native ) );
         Property( z => z.Nazwa );
         // Long XML texts are mapped as StringClob so they are treated as unbounded text, not
         // short strings.
         Property( z => z.Edek, m => m.Type( NHibernateUtil.StringClob ) );
         Property( z => z.SendEdekDate );
         Property( z => z.Kwotazestawu );
         Property( z => z.Refid );
         Property( z => z.Resultcode );
         Property( z => z.Resultdesc, m => m.Type( NHibernateUtil.StringClob ) );
         Property( z => z.Upo, m => m.Type( NHibernateUtil.StringClob ) );
         Property( z => z.Czypobranoupo );
         Property( z => z.Upodate );
         Property( z => z.Status );
      }
   }
}
