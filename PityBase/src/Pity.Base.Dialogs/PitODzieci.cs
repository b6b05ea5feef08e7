using System;
using System.Drawing;
using System.Windows.Forms;
using Pity.Base.Documents;

namespace Pity.Base.Dialogs
{
   /// <summary>
   /// Works out the child relief of a PIT/O attachment (section E) from the months in which the
   /// taxpayer and the spouse brought each child up. In 2018 the relief is 1112,04 zł a year for
   /// each of the first two children, 2000,04 zł for the third and 2700 zł for each further one;
   /// for one child only when the income (Dochod) is not above 112 000 zł. A child's relief is
   /// shared between the two in proportion to their months.
   /// </summary>
   public class PitODzieci : Form
   {
      public const decimal LIMIT_DOCHODU = 112000M;

      private readonly Document m_pitO;
      private readonly Documents.Documents m_documents;
      private readonly NumericUpDown[,] m_miesiace = new NumericUpDown[ 6, 2 ];
      private readonly Label[] m_dzieci = new Label[ 6 ];

      public PitODzieci( Document pitO, Documents.Documents documents )
      {
         m_pitO = pitO;
         m_documents = documents;
         Text = "Ulga na dzieci";
         Size = new Size( 480, 330 );
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterParent;
         MinimizeBox = MaximizeBox = ShowInTaskbar = false;
         TableLayoutPanel body = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 3, Padding = new Padding( 8 ) };
         body.Controls.Add( new Label() { Text = "Dziecko", AutoSize = true } );
         body.Controls.Add( new Label() { Text = "Miesiące: podatnik", AutoSize = true } );
         body.Controls.Add( new Label() { Text = "małżonek", AutoSize = true } );
         for ( int i = 0; i < 6; i++ )
         {
            body.Controls.Add( m_dzieci[ i ] = new Label() { AutoSize = true } );
            for ( int j = 0; j < 2; j++ )
               body.Controls.Add( m_miesiace[ i, j ] = new NumericUpDown() { Maximum = 12, Width = 60 } );
         }
         Button ok = new Button() { Text = "OK", Dock = DockStyle.Bottom };
         ok.Click += ( s, e ) => Zatwierdz();
         Controls.Add( body );
         Controls.Add( ok );
      }

      /// <summary>
      /// The income that decides the relief for one child.
      /// </summary>
      public decimal Dochod { get; set; }

      /// <summary>
      /// Reads the children of the attachment and their months.
      /// </summary>
      public void SetData()
      {
         for ( int i = 0; i < 6; i++ )
         {
            string e = "E" + ( i + 1 ) + ".";
            string dziecko = ( m_pitO.ToString( e + "2" ) + " " + m_pitO.ToString( e + "3" ) ).Trim();
            m_dzieci[ i ].Text = dziecko.Length > 0 ? dziecko : m_pitO.ToString( e + "1" );
            m_miesiace[ i, 0 ].Value = Math.Min( 12, m_pitO[ e + "5" ] );
            m_miesiace[ i, 1 ].Value = Math.Min( 12, m_pitO[ e + "6" ] );
         }
      }

      public void SetMiesiace( int dziecko, int podatnik, int malzonek )
      {
         m_miesiace[ dziecko - 1, 0 ].Value = podatnik;
         m_miesiace[ dziecko - 1, 1 ].Value = malzonek;
      }

      /// <summary>
      /// The yearly relief for the child of that number in the family, from 1.
      /// </summary>
      private static decimal UlgaRoczna( int numer )
      {
         return numer <= 2 ? 1112.04M : numer == 3 ? 2000.04M : 2700M;
      }

      /// <summary>
      /// Writes the months and the relief amounts of each child into section E and closes with OK.
      /// </summary>
      public void Zatwierdz()
      {
         int wczesniej = ( m_pitO.GetChildNumber() - 1 ) * 6;
         int wszystkie = Convert.ToInt32( m_documents.GetFirstDocument( m_pitO.DocType ).GetField( "38" ).Value );
         bool bezUlgi = wszystkie == 1 && Dochod > LIMIT_DOCHODU;
         for ( int i = 0; i < 6; i++ )
         {
            string e = "E" + ( i + 1 ) + ".";
            decimal podatnik = m_miesiace[ i, 0 ].Value, malzonek = m_miesiace[ i, 1 ].Value;
            decimal ulga = bezUlgi ? 0M : Math.Round( UlgaRoczna( wczesniej + i + 1 ) * Math.Max( podatnik, malzonek ) / 12M, 2 );
            decimal czescPodatnika = podatnik + malzonek == 0 ? 0M : Math.Round( ulga * podatnik / ( podatnik + malzonek ), 2 );
            m_pitO.GetField( e + "5" ).SetValue( podatnik );
            m_pitO.GetField( e + "6" ).SetValue( malzonek );
            m_pitO.GetField( e + "7" ).SetValue( czescPodatnika );
            m_pitO.GetField( e + "8" ).SetValue( ulga - czescPodatnika );
         }
         DialogResult = DialogResult.OK;
      }
   }
}
