/*
 * Draws an OppItem at random, weighted by Waga, from a static list rebuilt on every call. Each
 * item appears Waga + 1 times, so an item with Waga 2 beside one with Waga 0 is drawn three times
 * in four.
 */
using Pity.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pity.Base
{
   public class RandomizeOpp
   {

      public RandomizeOpp()
      {
      }

      static List<OppItem> listaOpp = new List<OppItem>();
      // One generator for every draw: generators made in quick succession would start alike.
      static Random rnd = new Random();
      private static void ReadOppList()
      {
         listaOpp.Clear();
         foreach (OppItem item in OppSettings.GetProOpp().Items)
         {
            listaOpp.Add(item);
            for (int i = 0; i < item.Waga; i++)
            {
               listaOpp.Add(item);
            }
         }
      }

      private static OppItem Randomize()
      {
         Int32 n = 0;
         // With an empty list Next returns 0 and the indexing throws ArgumentOutOfRangeException.
         n = rnd.Next(listaOpp.Count);

         return listaOpp[n];
      }

      public static OppItem GetKrs()
      {
         ReadOppList();
         return Randomize();
      }

      public static OppItem GetKrs(string krs)
      {
         ReadOppList();
         // Returns the first item whose KRS matches exactly, or null.
         return listaOpp.FirstOrDefault(z => z.KRS == krs);
      }

   }
}
