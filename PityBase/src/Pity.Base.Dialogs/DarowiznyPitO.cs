using System;
using System.Drawing;
using System.Windows.Forms;
using Pity.Base.Documents;

namespace Pity.Base.Dialogs
{
   /// <summary>
   /// The donations of PIT/O: to public-benefit organisations, for religious purposes and of blood.
   /// Together they may not pass 6% of the income (DochodKwota, when it is known); OK lowers the
   /// amounts that may be edited until they fit.
   /// </summary>
   public class DarowiznyPitO : Form
   {
      private readonly TextBox m_organizacje = new TextBox() { Width = 120 };
      private readonly TextBox m_religie = new TextBox() { Width = 120 };
      private readonly TextBox m_krwiodawstwo = new TextBox() { Width = 120 };
      private readonly Label m_limit = new Label() { AutoSize = true };

      public DarowiznyPitO()
      {
         Text = "Darowizny";
         Size = new Size( 420, 240 );
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterParent;
         MinimizeBox = MaximizeBox = ShowInTaskbar = false;
         TableLayoutPanel body = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding( 8 ) };
         body.Controls.Add( new Label() { Text = "Organizacje pożytku publicznego:", AutoSize = true } );
         body.Controls.Add( m_organizacje );
         body.Controls.Add( new Label() { Text = "Cele kultu religijnego:", AutoSize = true } );
         body.Controls.Add( m_religie );
         body.Controls.Add( new Label() { Text = "Krwiodawstwo:", AutoSize = true } );
         body.Controls.Add( m_krwiodawstwo );
         body.Controls.Add( m_limit );
         Button ok = new Button() { Text = "OK", Dock = DockStyle.Bottom };
         ok.Click += ( s, e ) => Zatwierdz();
         Controls.Add( body );
         Controls.Add( ok );
      }

      protected override void OnLoad( EventArgs e )
      {
         base.OnLoad( e );
         m_limit.Text = DochodKwota > 0 ? "Limit (6% dochodu): " + DochodKwota.ToString( "N2" ) : string.Empty;
      }

      public Document MasterDok { get; set; }

      /// <summary>
      /// 6% of the income, the limit of all donations together; 0 when it is not known.
      /// </summary>
      public decimal DochodKwota { get; set; }

      public decimal DarOrganizacje { get { return Kwota( m_organizacje ); } set { m_organizacje.Text = value.ToString(); } }

      public decimal DarReligie { get { return Kwota( m_religie ); } set { m_religie.Text = value.ToString(); } }

      public decimal DarKrwiodawstwo { get { return Kwota( m_krwiodawstwo ); } set { m_krwiodawstwo.Text = value.ToString(); } }

      public bool EditOrganizacje { get { return m_organizacje.Enabled; } set { m_organizacje.Enabled = value; } }

      public bool EditReligie { get { return m_religie.Enabled; } set { m_religie.Enabled = value; } }

      public bool EditKrwiodawstwo { get { return m_krwiodawstwo.Enabled; } set { m_krwiodawstwo.Enabled = value; } }

      private static decimal Kwota( TextBox t )
      {
         return Math.Max( 0M, Math.Round( PageField.ToDecimal( t.Text ), 2 ) );
      }

      /// <summary>
      /// Lowers the editable amounts, last first, until all fit in the limit, and closes with OK.
      /// </summary>
      public void Zatwierdz()
      {
         TextBox[] pola = { m_organizacje, m_religie, m_krwiodawstwo };
         foreach ( TextBox t in pola )
            t.Text = Kwota( t ).ToString();
         decimal nadwyzka = DochodKwota > 0 ? DarOrganizacje + DarReligie + DarKrwiodawstwo - DochodKwota : 0;
         for ( int i = pola.Length - 1; i >= 0 && nadwyzka > 0; i-- )
         {
            if ( !pola[ i ].Enabled )
               continue;
            decimal obcieta = Math.Min( Kwota( pola[ i ] ), nadwyzka );
            pola[ i ].Text = ( Kwota( pola[ i ] ) - obcieta ).ToString();
            nadwyzka -= obcieta;
         }
         DialogResult = DialogResult.OK;
      }
   }
}
