/*
 * Looks up help text for a form field in an XML file named after the document type, in the Hlp
 * folder under APP_PATH, and returns an empty string when the file is missing or the lookup fails.
 */
using Pit.Types;
using Pity.Base;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace Pity.Base
{
   public class ProgramHelp
   {


      /// <summary>
      /// The field name is prefixed with p, dots become underscores and the result is lowercased,
      /// so "12.B" becomes "p12_b". A non-empty GoTo attribute redirects once to the node it names.
      /// </summary>
      public static string GetHelp( DocType docType, string fieldName )
      {
         //Zamiana dla pól typu A.B na a_b
         fieldName = string.Format("p{0}", fieldName).Replace(".", "_").ToLower();

         string strHelpText = string.Empty;

         string fileName = docType.ToString();


         string helpFileName = fileName + ".xml";

         string objHelpFile = System.IO.Path.Combine(Variables.APP_PATH, "Hlp");
         objHelpFile = System.IO.Path.Combine(objHelpFile, helpFileName);

         if (!System.IO.File.Exists (objHelpFile))
            return string.Empty;


         XmlDocument objXmlDocument = new XmlDocument();
         // With no resolver, Load fetches no external DTDs or entities.
         objXmlDocument.XmlResolver = null;
         try
         {
            objXmlDocument.Load(objHelpFile);

            XmlNode objXmlNode = objXmlDocument.SelectSingleNode(fileName + "//" + fieldName);
            if (objXmlNode.Attributes["GoTo"].InnerText != string.Empty)
               objXmlNode = objXmlDocument.SelectSingleNode(fileName + "//" + objXmlNode.Attributes["GoTo"].InnerText);

            strHelpText = objXmlNode.InnerText;

         }
         catch (Exception)
         {
            return strHelpText;

         }

         return strHelpText;
      }


   }
}
