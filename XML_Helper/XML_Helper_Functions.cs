using System;
using System.Xml;

namespace XML_Helper
{
    /// <summary>
    /// Lesen der Beschriftungen aus der Sprachdatei und Erzeugen der Einträge der Einstellungsdateien.
    /// </summary>
    public static class XML_Helper_Functions
    {
        /// <summary>
        /// Liest die Beschriftung (ProgramCaption mit Name = param_str_Tag) in der Sprache
        /// param_str_Language; siehe EASYBUSFunctions.myXMLFunctions.GetLabelFromXMLFile.
        /// </summary>
        public static Boolean GetLabelFromXMLFile(String param_str_FileName, String param_str_Tag, String param_str_Language, out String param_str_Content)
        {
            return EASYBUSFunctions.myXMLFunctions.GetLabelFromXMLFile(param_str_FileName, param_str_Tag, param_str_Language, out param_str_Content);
        }

        /// <summary>
        /// Erzeugt die Elemente, unter denen die Baumansicht und die Einstellungen gespeichert werden.
        /// </summary>
        public static class TreeViewSaver
        {
            /// <summary>
            /// Das Dokument, in dem die Elemente angelegt werden.
            /// </summary>
            public static XmlDocument _XMLDoc = new XmlDocument();

            /// <summary>
            /// Ein Element mit dem Namen param_str_Name und dem Wert als Text (Zahlen in der
            /// invarianten Kultur, Aufzählungen mit ihrem Namen).
            /// </summary>
            public static XmlNode GenerateXMLElement(string param_str_Name, object param_obj_Value)
            {
                if (_XMLDoc == null)
                {
                    _XMLDoc = new XmlDocument();
                }
                XmlElement l_Element = _XMLDoc.CreateElement(param_str_Name);
                l_Element.InnerText = Convert.ToString(param_obj_Value, System.Globalization.CultureInfo.InvariantCulture);
                return l_Element;
            }
        }
    }
}
