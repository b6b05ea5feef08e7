using System;
using System.Linq;
using System.Windows.Forms;

namespace Pity.Base.Dialogs
{
   /// <summary>
   /// The rehabilitation expenses of PIT/O (positions 19 and 20): three kinds deductible up to
   /// 2280 zł a year each, and the others in full.
   /// </summary>
   public class OdliczeniaRehabilitacyjneDialog : PoleDialog
   {
      public const decimal LIMIT = 2280M;

      private static readonly string[] RODZAJE =
      {
         "Utrzymanie psa asystującego (do 2280 zł)",
         "Używanie samochodu osobowego (do 2280 zł)",
         "Opłacenie przewodnika osoby niewidomej (do 2280 zł)",
         "Pozostałe wydatki (bez limitu)",
      };

      private readonly TextBox[] m_kwoty = new TextBox[ RODZAJE.Length ];

      public OdliczeniaRehabilitacyjneDialog( PageCalcField calc ) : base( "Wydatki na cele rehabilitacyjne" )
      {
         for ( int i = 0; i < RODZAJE.Length; i++ )
            AddRow( RODZAJE[ i ], m_kwoty[ i ] = new TextBox() { Width = 120 } );
      }

      /// <summary>
      /// Sets the amount spent on the kind, 0 to 3 in the order above.
      /// </summary>
      public void SetWydatek( int rodzaj, decimal kwota )
      {
         m_kwoty[ rodzaj ].Text = kwota.ToString();
      }

      public override decimal Kwota
      {
         get
         {
            return m_kwoty.Select( ( t, i ) => i < RODZAJE.Length - 1 ? Math.Min( PageField.ToDecimal( t.Text ), LIMIT ) : PageField.ToDecimal( t.Text ) ).Sum();
         }
      }
   }
}
