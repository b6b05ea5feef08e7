/*
 * Collects amounts in a list and shows their running total; OK in the base dialog commits that
 * total to the field. Document and FieldName must be set before the form loads, because OnLoad
 * reads the field's own amount from them.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Pity.Base.Dialogs
{
   /// <summary>
   /// Adds up several amounts into one field (the Σ button); the field's own amount is the first.
   /// </summary>
   public class SumatorDialog : PoleDialog
   {
      private readonly TextBox m_kwota = new TextBox() { Width = 150 };
      private readonly ListBox m_lista = new ListBox() { Width = 150, Height = 160 };
      private readonly Label m_suma = new Label() { AutoSize = true };

      public SumatorDialog() : base( "Sumowanie kwot" )
      {
         Button dodaj = new Button() { Text = "Dodaj" };
         Button usun = new Button() { Text = "Usuń" };
         dodaj.Click += ( s, e ) => Dodaj();
         usun.Click += ( s, e ) => { if ( m_lista.SelectedIndex >= 0 ) m_lista.Items.RemoveAt( m_lista.SelectedIndex ); Pokaz(); };
         AddRow( "Kwota:", m_kwota );
         AddRow( "", dodaj );
         AddRow( "Kwoty:", m_lista );
         AddRow( "", usun );
         AddRow( "Suma:", m_suma );
      }

      protected override void OnLoad( EventArgs e )
      {
         base.OnLoad( e );
         // A zero amount is left out, so an empty field starts with an empty list, while a field
         // holding 150 starts it with 150,00.
         decimal own = Document[ FieldName ];
         if ( own != 0 )
            Add( own );
      }

      private void Dodaj()
      {
         Add( PageField.ToDecimal( m_kwota.Text ) );
         m_kwota.Clear();
         m_kwota.Focus();
      }

      public void Add( decimal kwota )
      {
         m_lista.Items.Add( kwota );
         Pokaz();
      }

      private void Pokaz()
      {
         m_suma.Text = Kwota.ToString( "N2" );
      }

      /// <summary>
      /// Every item enters through Add as a decimal, so the cast holds; an empty list sums to 0.
      /// </summary>
      public override decimal Kwota { get { return m_lista.Items.Cast<decimal>().Sum(); } }
   }
}
