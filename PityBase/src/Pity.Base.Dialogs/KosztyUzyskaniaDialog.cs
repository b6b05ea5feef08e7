using System;
using System.Windows.Forms;

namespace Pity.Base.Dialogs
{
   /// <summary>
   /// The costs of earning the income from employment in 2018: 111,25 zł a month for one
   /// employment (139,06 zł when the employee commutes from another town), and for several
   /// employments at most 2002,05 zł a year (2502,56 zł when commuting).
   /// </summary>
   public class KosztyUzyskaniaDialog : PoleDialog
   {
      private static readonly string[] WARIANTY =
      {
         "jeden stosunek pracy",
         "jeden stosunek pracy, dojazd z innej miejscowości",
         "kilka stosunków pracy",
         "kilka stosunków pracy, dojazd z innej miejscowości",
      };

      private readonly RadioButton[] m_warianty = new RadioButton[ WARIANTY.Length ];
      private readonly NumericUpDown m_miesiace = new NumericUpDown() { Minimum = 1, Maximum = 12, Value = 12, Width = 60 };

      public KosztyUzyskaniaDialog() : base( "Koszty uzyskania przychodu" )
      {
         for ( int i = 0; i < WARIANTY.Length; i++ )
         {
            m_warianty[ i ] = new RadioButton() { Text = WARIANTY[ i ], AutoSize = true, Checked = i == 0 };
            m_body.Controls.Add( m_warianty[ i ] );
         }
         AddRow( "Liczba miesięcy:", m_miesiace );
      }

      /// <summary>
      /// The chosen kind of employment, 0 to 3 in the order above.
      /// </summary>
      public int Wariant
      {
         get { return Array.FindIndex( m_warianty, r => r.Checked ); }
         set { m_warianty[ value ].Checked = true; }
      }

      /// <summary>
      /// The months of one employment.
      /// </summary>
      public int Miesiace
      {
         get { return (int)m_miesiace.Value; }
         set { m_miesiace.Value = value; }
      }

      public override decimal Kwota
      {
         get
         {
            switch ( Wariant )
            {
               case 0:
                  return 111.25M * Miesiace;
               case 1:
                  return 139.06M * Miesiace;
               case 2:
                  return 2002.05M;
               default:
                  return 2502.56M;
            }
         }
      }
   }
}
