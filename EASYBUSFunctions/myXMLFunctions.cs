/*
 * Reads a language-dependent XML configuration: menu and toolbar texts, message box definitions,
 * program captions and minimum DLL versions. Each XML lookup opens its own forward-only XmlReader
 * through OpenXMLFile, walks elements in document order and closes it, so no reader state is
 * shared between calls. The message functions all end in BuildMessageBox, which also pulls the
 * "Error" label through GetLabelFromXMLFile and reads the process-wide error code from
 * ErrorReport. CheckDLLVersions feeds every DLL path to GetMinimumDLLVersion. Because readers only
 * move forward, the XML must hold child elements in the order the code reads them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using ErrorLogging;

namespace EASYBUSFunctions
{
    /// <summary>
    /// All members are static and the class holds no fields, so nothing carries over between calls
    /// except what the XML file and ErrorReport.GetErrorCode supply.
    /// </summary>
    public static class myXMLFunctions
    {
        #region "XML File Funktionen"
        #region"Öffnen des XML Files"

        /// <summary>
        /// Returns false instead of throwing when XmlReader.Create fails, for example on a missing
        /// file or a null name; XML_File then stays null, so callers only use the reader after a
        /// true result.
        /// </summary>
        private static Boolean OpenXMLFile(String param_str_FileName, out XmlReader XML_File)
        {
            XML_File = null;
            XmlReaderSettings XML_Settings = new XmlReaderSettings();
            // Fragment conformance lets the reader accept content that is not a single-rooted
            // document.
            XML_Settings.ConformanceLevel = ConformanceLevel.Fragment;
            // Skipping whitespace means the node after an element's end is usually the next
            // element; BuildMessageBox relies on this when it looks for MessageBoxButtons.
            XML_Settings.IgnoreWhitespace = true;
            // Comments are kept as nodes, so they can sit between elements; the callers search by
            // element name with ReadToFollowing and ReadToNextSibling, which pass over them.
            XML_Settings.IgnoreComments = false;

            try
            {
                // The extension test is case-sensitive and matches anywhere in the name: 'Menu'
                // becomes 'Menu.xml' and 'Menu.XML' stays as it is, but 'Menu.Xml' becomes
                // 'Menu.Xml.xml'.
                if (param_str_FileName.Contains(".XML") == false)
                {
                    if (param_str_FileName.Contains(".xml") == false)
                    {
                        param_str_FileName = param_str_FileName + ".xml";
                    }
                }
                // Errors in the XML content come from the callers' later Read calls, outside this
                // catch.
                XML_File = XmlReader.Create(param_str_FileName, XML_Settings);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #endregion
        #region "XML Menü Struktur Auslesen"
        #region "Menü XML Datei auslesen"
        /// <summary>
        /// Diese Funktion liest die Bilder der Toolbar aus
        /// </summary>
        /// <param name="param_str_FileName">Einstellungen der XML Datei-MainMenü.xml</param>
        /// <param name="param_str_MenuItem">Variable des Menü-Punkts</param>
        /// <param name="param_str_Language">Gewählte Sprache</param>
        /// <param name="out_str_Caption">Ist der Menü Bildtext</param>
        /// <param name="out_str_Icon">Gibt den gefundenen Pfad des Bildes zurück</param>
        /// <param name="out_str_ToolTipText">analog out_str_Caption aber mit ToolTipText</param>
        /// <returns>OK wenn alles geklappt hat, sonst Fehlercode</returns>
        public static ErrorReport.ProgrammErrors GetToolBarMenuCaption(String param_str_FileName, String param_str_MenuItem, String param_str_Language, out String out_str_Caption, out String out_str_Icon, out String out_str_ToolTipText)
        {
            //---------Deklaration---------
            XmlReader XML_File;
            Boolean bMore;

            // Presetting the outputs to empty strings leaves them defined on every early return.
            // The walk starts at the first ToolBarMenu element and then visits ToolBarMenuItem
            // elements as siblings of the first one. For the item whose Name matches, it reads the
            // language child of Text, ToolTip and Icon.
            out_str_Caption = out_str_Icon = out_str_ToolTipText = "";

            // No exception handling wraps the reading here, so malformed XML throws to the caller.
            if (OpenXMLFile(param_str_FileName, out XML_File))
            {
                // Without a ToolBarMenu element the file counts as wrongly formatted, not as
                // lacking the entry.
                if (XML_File.ReadToFollowing("ToolBarMenu"))
                {
                    bMore = XML_File.ReadToFollowing("ToolBarMenuItem");
                    while (bMore)
                    {
                        if (XML_File.HasAttributes)
                        {
                            // The Name comparison is exact and case-sensitive; an item without
                            // attributes is passed over.
                            if (XML_File.GetAttribute("Name") == param_str_MenuItem)
                            {
                                // Each ReadToFollowing only moves forward, so the matched item
                                // must contain Text, ToolTip and Icon in this order, each with a
                                // child named like the language. Only tabs are stripped from the
                                // content; other whitespace is kept.
                                XML_File.ReadToFollowing("Text");
                                XML_File.ReadToFollowing(param_str_Language);
                                out_str_Caption = XML_File.ReadElementContentAsString().Replace("\t", "");

                                XML_File.ReadToFollowing("ToolTip");
                                XML_File.ReadToFollowing(param_str_Language);
                                out_str_ToolTipText = XML_File.ReadElementContentAsString().Replace("\t", "");

                                XML_File.ReadToFollowing("Icon");
                                XML_File.ReadToFollowing(param_str_Language);
                                out_str_Icon = XML_File.ReadElementContentAsString().Replace("\t", "");
                                XML_File.Close();
                                return ErrorReport.ProgrammErrors.OK;
                            }
                        }
                        // ReadToNextSibling skips the children of an unmatched item, so the Text
                        // elements of other items are never visited during the search.
                        bMore = XML_File.ReadToNextSibling("ToolBarMenuItem");
                    }
                    XML_File.Close();
                    // Reached when the sibling walk ends without a Name match.
                    return ErrorReport.ProgrammErrors.KonnteMenüEintragNichtFinden;
                }
                else
                {
                    XML_File.Close();
                    return ErrorReport.ProgrammErrors.XMLFileHatDasFalscheFormat;
                }
            }
            // OpenXMLFile failed, so there is no reader to close.
            return ErrorReport.ProgrammErrors.XMLFileNichtVorhanden;
        }

        /// <summary>
        /// Diese Funktion wird verwendet um die Texte bzw. Bilder im Menü einzulesen
        /// </summary>
        /// <param name="param_str_FileName">Einstellungen der XML Datei-MainMenü.xml</param>
        /// <param name="param_str_MenuItem">Variable des Menü-Punkts</param>
        /// <param name="param_str_Language">Gewählte Sprache</param>
        /// <param name="out_str_Caption">Ist der Menü Bildtext</param>
        /// <param name="out_str_Icon">Gibt den gefundenen Pfad des Bildes zurück</param>
        /// <param name="out_str_ToolTipText">analog out_str_Caption aber mit ToolTipText</param>
        /// <param name="out_str_Items">falls die Items von einer ComboBox im MenüItem angezeigt werden sollen, dann sind sie da drin gespeichert</param>
        /// <returns>OK wenn alles geklappt hat, sonst Fehlercode</returns>
        public static ErrorReport.ProgrammErrors GetMenuCaption(String param_str_FileName, String param_str_MenuItem, String param_str_Language, out String out_str_Caption, out String out_str_Icon, out String out_str_ToolTipText, out String[] out_str_Items)
        {
            //---------Deklaration---------
            XmlReader XML_File;
            // The scan visits every MainItem in document order. A matching MainItem is read
            // directly; otherwise its first SubItem descendant and that SubItem's siblings are
            // compared. For a match, the language texts of Text, ToolTip and Icon are read, and
            // for a Static entry the language texts of its BoxItem elements are collected into
            // out_str_Items.
            XmlReader XML_SubFile;
            // ContainsItems decides whether BoxItems are read for the element just matched. A
            // MainItem only needs Input="Static"; a SubItem also must not have Type="SubItem".
            Boolean ContainsItems=false;

            //---------Init Variablen---------
            out_str_Caption = "";
            out_str_Icon = "";
            out_str_Items = null;
            out_str_ToolTipText = "";
            // This empty array is the starting point for the Array.Resize growth below. Callers
            // get it unchanged when no box items are read.
            out_str_Items = new String[0];

            out_str_ToolTipText = out_str_Icon = out_str_Caption = "";
            ContainsItems = false;

            if (OpenXMLFile(param_str_FileName, out XML_File))
            {
				// MoveToContent skips a declaration, comments and whitespace, so the search starts
				// at the first element.
				XML_File.MoveToContent();
				// ReadToFollowing finds MainItem elements at any depth after the current position.
				// When the SubItem search fails, the reader sits at the end of that MainItem, so
				// the next pass continues with the following one.
				while (XML_File.ReadToFollowing("MainItem"))
                {
                    if (XML_File.HasAttributes)
                    {
						ContainsItems = false;
						if(XML_File.GetAttribute("Input")== "Static")
						{
                            // The Static flag is set anew for every main item, so only a MainItem
                            // with Input="Static" is treated as having box entries.
                            ContainsItems = true;
						}
						// The matched MainItem's children are read forward, so its own Text,
						// ToolTip and Icon must come before any SubItem; otherwise the first
						// SubItem's texts would be returned.
						if (XML_File.GetAttribute("Name") == param_str_MenuItem)
                        {
                            XML_File.ReadToFollowing("Text");
                            XML_File.ReadToFollowing(param_str_Language);
                            out_str_Caption = XML_File.ReadElementContentAsString().Replace("\t", "");

                            XML_File.ReadToFollowing("ToolTip");
                            XML_File.ReadToFollowing(param_str_Language);
                            out_str_ToolTipText = XML_File.ReadElementContentAsString().Replace("\t", "");


                            XML_File.ReadToFollowing("Icon");
                            XML_File.ReadToFollowing(param_str_Language);
                            out_str_Icon = XML_File.ReadElementContentAsString().Replace("\t", "");

							// ReadSubtree limits the BoxItem loop to the BoxItems element, so it
							// stops at that element's end instead of running on into later menu
							// entries.
							if(ContainsItems==true)
							{//alle Einträge der ComboBox auslesen
								//wenn das "Static" Dingens aktiv ist, dann sind die Einträge da drin
                                if (XML_File.ReadToFollowing("BoxItems"))
                                {
                                    XML_SubFile = XML_File.ReadSubtree();
                                    while (XML_SubFile.ReadToFollowing("BoxItem"))
                                    {
                                        XML_SubFile.ReadToFollowing(param_str_Language);
                                        // Array.Resize makes a new array one slot larger for every
                                        // entry, and the text goes into the last slot. Three
                                        // BoxItem children give lengths 1, 2, then 3.
                                        Array.Resize(ref out_str_Items, out_str_Items.Length + 1);
                                        out_str_Items[out_str_Items.Length - 1] = XML_SubFile.ReadElementContentAsString().Replace("\t", "");
                                    }
                                }
							}
							XML_File.Close();
							return ErrorReport.ProgrammErrors.OK;
                        }
                    }
                    // ReadToDescendant only looks inside the current MainItem, so the SubItems of
                    // other main items are reached when the outer loop gets to them.
                    if (XML_File.ReadToDescendant("SubItem"))
                    {
                        if (XML_File.HasAttributes)
                        {
							ContainsItems = false;
							// A SubItem whose Type is "SubItem" never gets box items, even when it
							// has Input="Static".
							if(XML_File.GetAttribute("Type")!="SubItem")
							{
								if(XML_File.GetAttribute("Input")== "Static")
								{
									ContainsItems = true;
								}
							}
                            // A requested name containing "toolStripSeparator" gets OK and empty
                            // texts here without any Name comparison. This happens as soon as the
                            // scan reaches the first SubItem that has attributes, so a separator
                            // is answered without an entry of its own.
                            if (param_str_MenuItem.Contains("toolStripSeparator") == false)
                            {
                                if (XML_File.GetAttribute("Name") == param_str_MenuItem)
                                {
                                    XML_File.ReadToFollowing("Text");
                                    XML_File.ReadToFollowing(param_str_Language);
                                    out_str_Caption = XML_File.ReadElementContentAsString().Replace("\t", "");

                                    XML_File.ReadToFollowing("ToolTip");
                                    XML_File.ReadToFollowing(param_str_Language);
                                    out_str_ToolTipText = XML_File.ReadElementContentAsString().Replace("\t", "");


                                    XML_File.ReadToFollowing("Icon");
                                    XML_File.ReadToFollowing(param_str_Language);
                                    out_str_Icon = XML_File.ReadElementContentAsString().Replace("\t", "");

									if(ContainsItems==true)
									{
                                        if (XML_File.ReadToFollowing("BoxItems"))
                                        {
                                            // Same subtree-bounded collection as for main items,
                                            // with the language texts appended in file order.
                                            XML_SubFile = XML_File.ReadSubtree();
                                            while (XML_SubFile.ReadToFollowing("BoxItem"))
                                            {
                                                XML_SubFile.ReadToFollowing(param_str_Language);
                                                Array.Resize(ref out_str_Items, out_str_Items.Length + 1);
                                                out_str_Items[out_str_Items.Length - 1] = XML_SubFile.ReadElementContentAsString().Replace("\t", "");
                                            }
                                        }
									}
                                    XML_File.Close();
                                    return ErrorReport.ProgrammErrors.OK;
                                }
                            }
                            else
                            {
                                out_str_Caption = "";
                                out_str_Icon = "";
                                out_str_ToolTipText = "";
                                XML_File.Close();
                                return ErrorReport.ProgrammErrors.OK;
                            }
                        }
                        // Only SubItems at the same level as the first one are visited.
                        // ReadToNextSibling skips each one's children, so a SubItem nested inside
                        // another SubItem is never compared.
                        while (XML_File.ReadToNextSibling("SubItem"))
                        {
							// Here the flag is cleared before the attribute test, so a sibling
							// without attributes cannot keep the previous sibling's Static flag.
							ContainsItems = false;
							if(XML_File.HasAttributes)
							{
								if(XML_File.GetAttribute("Type")!="SubItem")
								{
									if(XML_File.GetAttribute("Input")== "Static")
									{
										ContainsItems = true;
									}
								}
                                // The same forward-order rule applies: the matched SubItem needs
                                // Text, ToolTip and Icon in this sequence.
                                if (XML_File.GetAttribute("Name") == param_str_MenuItem)
                                {
                                    XML_File.ReadToFollowing("Text");
                                    XML_File.ReadToFollowing(param_str_Language);
                                    out_str_Caption = XML_File.ReadElementContentAsString().Replace("\t", "");

                                    XML_File.ReadToFollowing("ToolTip");
                                    XML_File.ReadToFollowing(param_str_Language);
                                    out_str_ToolTipText = XML_File.ReadElementContentAsString().Replace("\t", "");


                                    XML_File.ReadToFollowing("Icon");
                                    XML_File.ReadToFollowing(param_str_Language);
                                    out_str_Icon = XML_File.ReadElementContentAsString().Replace("\t", "");
									
									if(ContainsItems==true)
									{
										if(ContainsItems==true)
										{
                                            if (XML_File.ReadToFollowing("BoxItems"))
                                            {
                                                // BoxItems is searched forward from the matched
                                                // SubItem's Icon, so it must follow that Icon.
                                                XML_SubFile = XML_File.ReadSubtree();
                                                while (XML_SubFile.ReadToFollowing("BoxItem"))
                                                {
                                                    XML_SubFile.ReadToFollowing(param_str_Language);
                                                    Array.Resize(ref out_str_Items, out_str_Items.Length + 1);
                                                    out_str_Items[out_str_Items.Length - 1] = XML_SubFile.ReadElementContentAsString().Replace("\t", "");
                                                }
                                            }
										}
									}
									XML_File.Close();
                                    return ErrorReport.ProgrammErrors.OK;
                                }
                            }
                        }
                    }
                }
                // Reached after the whole file was scanned without a MainItem or SubItem name
                // match.
                return ErrorReport.ProgrammErrors.KonnteMenüEintragNichtFinden;
            }
            else
            {
                if (XML_File != null)
                {
                    XML_File.Close();
                }
                // The outputs keep their empty start values when the file could not be opened.
                return ErrorReport.ProgrammErrors.XMLFileNichtVorhanden;
            }
        }
        #endregion
        #endregion
        #region "ProgramErrorMessage auslesen"
        /// <summary>
        /// Diese Funktion holt sich den Programmfehlermeldungstext aus dem XMLFile.
        /// </summary>
        /// <param name="param_str_FileName">XML File</param>
        /// <param name="ProgrammErrorNumber">Fehlernummer</param>
        /// <param name="param_str_ErrorHappenedIn">Funktion, in der der Fehler entstanden ist</param>
        /// <param name="param_str_Language">Sprache der Fehlermeldung</param>
        /// <param name="out_str_MessageBoxErrorMessage">Fehlermeldung, die ausgegeben wird</param>
        /// <param name="out_str_MessageBoxErrorMessageCaption">Überschrift der MessageBox</param>
        /// <param name="out_MBI_MessageBoxIcon">MessageBoxIcon im Fehlerfall</param>
        /// <param name="out_MBB_MessageBoxButtons">MessageBoxButton,z.B. OK-Button</param>
        /// <returns>Programmfehler, wenn komplette Information herausgesucht wurde: OK</returns>
        public static ErrorReport.ProgrammErrors GetProgramErrorMessageText(String param_str_FileName, ErrorReport.ProgrammErrors ProgrammErrorNumber, String param_str_ErrorHappenedIn, String param_str_Language,
            out String out_str_MessageBoxErrorMessage, out String out_str_MessageBoxErrorMessageCaption, out MessageBoxIcon out_MBI_MessageBoxIcon, out MessageBoxButtons out_MBB_MessageBoxButtons)
        {
            // The enum member's name from ToString is the Name attribute searched among the
            // ProgramErrorMessage entries, so the entries must be named exactly like the
            // ProgrammErrors members. param_str_ErrorHappenedIn lets BuildMessageBox append that
            // caption to the title.
            return (BuildMessageBox(param_str_FileName, "ProgramErrorMessage", ProgrammErrorNumber.ToString(), param_str_ErrorHappenedIn, param_str_Language, out out_str_MessageBoxErrorMessage, out out_str_MessageBoxErrorMessageCaption, out out_MBI_MessageBoxIcon, out out_MBB_MessageBoxButtons));           
        }
        /// <summary>
        /// Diese Funktion holt sich den Programm Hiweis, nach einem Erfolgreichen Ende und einer entsprechendem Meldung aus den XMLFiles.
        /// </summary>
        /// <param name="param_str_FileName">XML File</param>
        /// <param name="ProgrammMessage">Fehlernummer</param>
        /// <param name="param_str_Language">Sprache der Fehlermeldung</param>
        /// <param name="out_str_Message">Fehlermeldung, die ausgegeben wird</param>
        /// <param name="out_str_Caption">Überschrift der MessageBox</param>
        /// <param name="out_MBI_Icon">MessageBoxIcon im Fehlerfall</param>
        /// <param name="out_MBB_Buttons">MessageBoxButton,z.B. OK-Button</param>
        /// <returns>Programmfehler, wenn komplette Information herausgesucht wurde: OK</returns>
        public static ErrorReport.ProgrammErrors GetProgramMessageText(String param_str_FileName, ErrorReport.ProgramMessages ProgrammMessage, String param_str_Language,
            out String out_str_Message, out String out_str_Caption, out  MessageBoxIcon out_MBI_Icon, out MessageBoxButtons out_MBB_Buttons)
        {
            // An empty ErrorHappenedIn makes BuildMessageBox skip the ProgramCaptions lookup, so
            // the title is the message's own MessageBoxCaption.
            return (BuildMessageBox(param_str_FileName, "ProgramMessage", ProgrammMessage.ToString(), "", param_str_Language, out out_str_Message, out out_str_Caption, out out_MBI_Icon, out out_MBB_Buttons));
        }

        /// <summary>
        /// Diese Funktion holt sich den Programmfehlermeldungstext aus dem XMLFile.
        /// </summary>
        /// <param name="param_str_FileName">XML File</param>
        /// <param name="ProgrammErrorNumber">Fehlernummer</param>
        /// <param name="param_str_ErrorHappenedIn">Funktion, in der der Fehler entstanden ist</param>
        /// <param name="param_str_Language">Sprache der Fehlermeldung</param>
        /// <param name="out_str_MessageBoxErrorMessage">Fehlermeldung, die ausgegeben wird</param>
        /// <param name="out_str_MessageBoxErrorMessageCaption">Überschrift der MessageBox</param>
        /// <param name="out_MBI_MessageBoxIcon">MessageBoxIcon im Fehlerfall</param>
        /// <param name="out_MBB_MessageBoxButtons">MessageBoxButton,z.B. OK-Button</param>
        /// <param name="DynamicStringValues">Array mit dynamischen Datenstrings</param>
        /// <returns>Programmfehler, wenn komplette Information herausgesucht wurde: OK</returns>
        public static ErrorReport.ProgrammErrors GetProgramErrorMessageText(String param_str_FileName, ErrorReport.ProgrammErrors ProgrammErrorNumber, String param_str_ErrorHappenedIn, String param_str_Language,
            out String out_str_MessageBoxErrorMessage, out String out_str_MessageBoxErrorMessageCaption, out MessageBoxIcon out_MBI_MessageBoxIcon, out MessageBoxButtons out_MBB_MessageBoxButtons, String[] DynamicStringValues)
        {
                // The lookup matches the overload without values. The strings replace the
                // %/String1/%, %/String2/% … placeholders of the text in array order.
                return (BuildMessageBox(param_str_FileName, "ProgramErrorMessage", ProgrammErrorNumber.ToString(), param_str_ErrorHappenedIn, param_str_Language, out out_str_MessageBoxErrorMessage, out out_str_MessageBoxErrorMessageCaption, out out_MBI_MessageBoxIcon, out out_MBB_MessageBoxButtons, DynamicStringValues));
        }
        /// <summary>
        /// Diese Funktion holt sich den Programm Hiweis, nach einem Erfolgreichen Ende und einer entsprechendem Meldung aus den XMLFiles.
        /// </summary>
        /// <param name="param_str_FileName">XML File</param>
        /// <param name="ProgrammMessage">Fehlernummer</param>
        /// <param name="param_str_Language">Sprache der Fehlermeldung</param>
        /// <param name="out_str_Message">Fehlermeldung, die ausgegeben wird</param>
        /// <param name="out_str_Caption">Überschrift der MessageBox</param>
        /// <param name="out_MBI_Icon">MessageBoxIcon im Fehlerfall</param>
        /// <param name="out_MBB_Buttons">MessageBoxButton,z.B. OK-Button</param>
        /// <param name="DynamicStringValues">Array mit dynamischen Datenstrings</param>
        /// <returns>Programmfehler, wenn komplette Information herausgesucht wurde: OK</returns>
        public static ErrorReport.ProgrammErrors GetProgramMessageText(String param_str_FileName, ErrorReport.ProgramMessages ProgrammMessage, String param_str_Language,
            out String out_str_Message, out String out_str_Caption, out  MessageBoxIcon out_MBI_Icon, out MessageBoxButtons out_MBB_Buttons, String[] DynamicStringValues)
        {
                // Same as the overload without values, with the strings filling the placeholders
                // of the ProgramMessage text.
                return (BuildMessageBox(param_str_FileName, "ProgramMessage", ProgrammMessage.ToString(), "", param_str_Language, out out_str_Message, out out_str_Caption, out out_MBI_Icon, out out_MBB_Buttons,DynamicStringValues));
        }

        /// <summary>
        /// Diese Funktion sucht die entsprechende Nachricht in der XML-Datei
        /// </summary>
        /// <param name="param_str_FileName">XML-Datei, die die Info enthält</param>
        /// <param name="param_str_ErrorMessageType">Name der gesuchten Meldung, entweder Programmfehler oder Programminfo</param>
        /// <param name="param_str_Language">In welcher Sprache</param>
        /// <param name="out_str_Message">Der gesuchte Meldungstext</param>
        /// <param name="out_str_Caption">Überschrift</param>
        /// <param name="out_MBI_Icon">Symbol der Meldung laut XML-Datei</param>
        /// <param name="out_MBB_Buttons">Schaltflächen der Meldung laut XML-Datei</param>
        /// <returns>Fehlercode, falls die Funktion nicht den gesuchten Wert finden konnte sonst OK</returns>
        public static ErrorReport.ProgrammErrors GetMessageText(String param_str_FileName, String param_str_ErrorMessageType, String param_str_Language,
            out String out_str_Message, out String out_str_Caption, out MessageBoxIcon out_MBI_Icon, out MessageBoxButtons out_MBB_Buttons)
        {
            // Passing null means no placeholder replacement takes place.
            return(GetMessageText(param_str_FileName,param_str_ErrorMessageType,param_str_Language,out out_str_Message, out out_str_Caption, out out_MBI_Icon, out out_MBB_Buttons,null));
        }

        /// <summary>
        /// Diese Funktion sucht die entsprechende Nachricht in der XML-Datei
        /// </summary>
        /// <param name="param_str_FileName">XML-Datei, die die Info enthält</param>
        /// <param name="param_str_ErrorMessageType">Name der gesuchten Meldung, entweder Programmfehler oder Programminfo</param>
        /// <param name="param_str_Language">In welcher Sprache</param>
        /// <param name="out_str_Message">Der gesuchte Meldungstext</param>
        /// <param name="out_str_Caption">Überschrift</param>
        /// <param name="out_MBI_Icon">Symbol der Meldung laut XML-Datei</param>
        /// <param name="out_MBB_Buttons">Schaltflächen der Meldung laut XML-Datei</param>
        /// <param name="DynamicStringValues">Die Strings, die eingetragen werden.</param>
        /// <returns>Fehlercode, falls die Funktion nicht den gesuchten Wert finden konnte sonst OK</returns>
        public static ErrorReport.ProgrammErrors GetMessageText(String param_str_FileName, String param_str_ErrorMessageType, String param_str_Language,
            out String out_str_Message, out String out_str_Caption, out MessageBoxIcon out_MBI_Icon, out MessageBoxButtons out_MBB_Buttons, String[] DynamicStringValues)
        {
            out_str_Caption = out_str_Message = null;

            // ProgramMessage entries are tried first, and ProgramErrorMessage entries only when
            // that result is not OK. BuildMessageBox reports a name it did not find as
            // XMLFileNichtVorhanden, so a name that exists only among the error messages is found
            // by the second call, whose outputs overwrite those of the first.
            ErrorReport.ProgrammErrors RV = BuildMessageBox(param_str_FileName, "ProgramMessage", param_str_ErrorMessageType, "", param_str_Language, out out_str_Message, out out_str_Caption, out out_MBI_Icon, out out_MBB_Buttons, DynamicStringValues);
            if (RV != ErrorReport.ProgrammErrors.OK)
            {  //----Vielleicht ist es keine Erfolgsmeldung sondern eine Fehlermeldung aus der jetzt suchen-----  
                RV = BuildMessageBox(param_str_FileName, "ProgramErrorMessage", param_str_ErrorMessageType, "", param_str_Language, out out_str_Message, out out_str_Caption, out out_MBI_Icon, out out_MBB_Buttons, DynamicStringValues);
            }
            return(RV);
        }


        /// <summary>
        /// Diese Funktion sucht eine Meldung in der XML-Datei und stellt Text, Überschrift, Symbol und Schaltflächen der MessageBox zusammen.
        /// </summary>
        /// <param name="param_str_FileName">XML File</param>
        /// <param name="param_str_TagToRead">Art der Meldung, z.B. ProgramMessage oder ProgramErrorMessage</param>
        /// <param name="param_str_TagContent">Name der gesuchten Meldung</param>
        /// <param name="param_str_ErrorHappenedIn">Funktion, in der der Fehler entstanden ist</param>
        /// <param name="param_str_Language">Sprache der Meldung</param>
        /// <param name="out_str_MessageBoxErrorMessage">Meldung, die ausgegeben wird</param>
        /// <param name="out_str_MessageBoxErrorMessageCaption">Überschrift der MessageBox</param>
        /// <param name="out_MBI_MessageBoxIcon">MessageBoxIcon</param>
        /// <param name="out_MBB_MessageBoxButtons">MessageBoxButton,z.B. OK-Button</param>
        /// <returns>Programmfehler, wenn komplette Information herausgesucht wurde: OK</returns>
        public static ErrorReport.ProgrammErrors BuildMessageBox(String param_str_FileName, String param_str_TagToRead, String param_str_TagContent, String param_str_ErrorHappenedIn, String param_str_Language,
    out String out_str_MessageBoxErrorMessage, out String out_str_MessageBoxErrorMessageCaption, out MessageBoxIcon out_MBI_MessageBoxIcon, out MessageBoxButtons out_MBB_MessageBoxButtons)
        {
            // Passing null for DynamicStringValues returns the texts with any placeholders
            // unchanged.
            return (BuildMessageBox(param_str_FileName, param_str_TagToRead, param_str_TagContent, param_str_ErrorHappenedIn, param_str_Language, out out_str_MessageBoxErrorMessage,out out_str_MessageBoxErrorMessageCaption,out out_MBI_MessageBoxIcon, out out_MBB_MessageBoxButtons, null));
        }

        /// <summary>
        /// Diese Funktion sucht eine Meldung in der XML-Datei und stellt Text, Überschrift, Symbol und Schaltflächen der MessageBox zusammen.
        /// </summary>
        /// <param name="param_str_FileName">XML File</param>
        /// <param name="param_str_TagToRead">Art der Meldung, z.B. ProgramMessage oder ProgramErrorMessage</param>
        /// <param name="param_str_TagContent">Name der gesuchten Meldung</param>
        /// <param name="param_str_ErrorHappenedIn">Funktion, in der der Fehler entstanden ist</param>
        /// <param name="param_str_Language">Sprache der Meldung</param>
        /// <param name="out_str_MessageBoxErrorMessage">Meldung, die ausgegeben wird</param>
        /// <param name="out_str_MessageBoxErrorMessageCaption">Überschrift der MessageBox</param>
        /// <param name="out_MBI_MessageBoxIcon">MessageBoxIcon</param>
        /// <param name="out_MBB_MessageBoxButtons">MessageBoxButton,z.B. OK-Button</param>
        /// <param name="DynamicStringValues">Array mit dynamischen Datenstrings</param>
        /// <returns>Programmfehler, wenn komplette Information herausgesucht wurde: OK</returns>
        public static ErrorReport.ProgrammErrors BuildMessageBox(String param_str_FileName, String param_str_TagToRead, String param_str_TagContent,
            String param_str_ErrorHappenedIn, String param_str_Language, out String out_str_MessageBoxErrorMessage, out String out_str_MessageBoxErrorMessageCaption,
            out MessageBoxIcon out_MBI_MessageBoxIcon, out MessageBoxButtons out_MBB_MessageBoxButtons, String[] DynamicStringValues)
        {
            //---------Deklaration---------
            XmlReader XML_File;
            // The entry named param_str_TagContent is looked up among the param_str_TagToRead
            // elements inside the container named with an added 's' (ProgramMessage becomes
            // ProgramMessages). Caption, text, icon and buttons are read from it in that document
            // order. The error code from ErrorReport decides how an error text is composed and
            // whether a library text fills a missing one. OK comes back only when the entry was
            // found; every other path ends in XMLFileNichtVorhanden.
            Int32 ErrorCode;

            //---------Init Variablen---------
            out_MBB_MessageBoxButtons = MessageBoxButtons.OK;
            // These defaults stand when the matching elements are missing or empty: one OK button,
            // no icon and null texts.
            out_MBI_MessageBoxIcon = MessageBoxIcon.None;
            out_str_MessageBoxErrorMessage = null;
            out_str_MessageBoxErrorMessageCaption = null;
            
            try
            {
            // Jump target for the redirect below. The error code is read again and the file
            // reopened, so the whole lookup restarts with the replacement message name.
            CallParentahn:
                ErrorCode = ErrorReport.GetErrorCode;
                if (OpenXMLFile(param_str_FileName, out XML_File))
                {
                    if (XML_File.Read())
                    {
                        // The search starts at the document's first node, so the first container
                        // with this name in the file is the one used.
                        if (XML_File.ReadToFollowing(param_str_TagToRead + "s"))
                        {
                            // ReadStartElement steps inside the container. The first entry is then
                            // found with ReadToFollowing and each later one with
                            // ReadToNextSibling, which skips the previous entry's children.
                            XML_File.ReadStartElement();
                            Boolean bMore = true;
                            Boolean bFirstCase = true;
                            while (bMore)
                            {
                                if (bFirstCase == true)
                                {
                                    bMore = XML_File.ReadToFollowing(param_str_TagToRead);
                                    bFirstCase = false;
                                }
                                else
                                {
                                    bMore = XML_File.ReadToNextSibling(param_str_TagToRead);
                                }
                                if (bMore)
                                {
                                    if (XML_File.HasAttributes)
                                    {
                                        // Only an exact, case-sensitive Name match is read;
                                        // entries without attributes are skipped.
                                        if (XML_File.GetAttribute("Name") == param_str_TagContent)
                                        {
                                            //---------Überschrift holen---------
                                            if (XML_File.ReadToFollowing("MessageBoxCaption"))
                                            {
                                                // This guard handles an empty <MessageBoxCaption/>.
                                                // Without it the language search would run forward
                                                // into the following elements and take another
                                                // element's text as the caption.
                                                if (XML_File.IsEmptyElement == false)
                                                {
                                                    if (XML_File.ReadToFollowing(param_str_Language))
                                                    {
                                                        out_str_MessageBoxErrorMessageCaption = XML_File.ReadElementContentAsString().Replace("\t", "");
                                                    }
                                                }
                                            }
                                            //---------Fehlermeldungstext auslesen---------
                                            if (XML_File.ReadToFollowing("MessageBoxText"))
                                            {
                                                // The same guard keeps an empty MessageBoxText from
                                                // picking up a language element further on.
                                                if (XML_File.IsEmptyElement == false)
                                                {
                                                    if (XML_File.ReadToFollowing(param_str_Language))
                                                    {
                                                        // The XML text is used as it is for ProgramMessage
                                                        // entries and for codes below -16535 or not
                                                        // negative; only codes from -16535 to -1 get a
                                                        // prefix. Code -7 on a ProgramErrorMessage gives
                                                        // '<Error label> -7: <library text>', then a newline
                                                        // and the XML text. Codes -20000 and 3 give the XML
                                                        // text alone.
                                                        if ((param_str_TagToRead == "ProgramMessage") || (ErrorCode < -16535))
                                                        { // Controller Software Fehlermeldung oder Infomeldung 
                                                            out_str_MessageBoxErrorMessage = XML_File.ReadElementContentAsString().Replace("\t", "");
                                                        }
                                                        else
                                                        {
                                                            if (ErrorCode < 0)
                                                            { // EasyBus Fehlercode
                                                                String tmpString;
                                                                // The label comes from ProgramCaptions in the same
                                                                // file, read by a separate reader while this one
                                                                // stays open. If the label is missing, the prefix
                                                                // starts with an empty label and reads ' -7: '.
                                                                GetLabelFromXMLFile(param_str_FileName, "Error", param_str_Language, out tmpString);
                                                                tmpString = tmpString + " " + ErrorCode.ToString() + ": ";
                                                                // The cast to Int16 keeps the value because this
                                                                // branch only sees codes from -16535 to -1.
                                                                out_str_MessageBoxErrorMessage = tmpString + EASYBUSCommands.EasyBusFehlerMeldungen.GetEasybusFehlermeldung((Int16)ErrorCode, 0.0, param_str_Language);
                                                                out_str_MessageBoxErrorMessage = out_str_MessageBoxErrorMessage + "\n" + XML_File.ReadElementContentAsString().Replace("\t", "");
                                                            }
                                                            else
                                                            { // isn keine 
                                                                out_str_MessageBoxErrorMessage = XML_File.ReadElementContentAsString().Replace("\t", "");
                                                            }
                                                        }
                                                        if (DynamicStringValues != null)
                                                        {   //-----Dynamische Strings im Fehlertext ersetzen-----
                                                            // For this one message name, the third dynamic value
                                                            // selects a different entry: the name is replaced
                                                            // and the lookup restarts at the label. The
                                                            // replacement name fails this test, so the restart
                                                            // happens at most once. Callers must pass at least
                                                            // three values with this message; a shorter array
                                                            // throws, and the catch turns that into
                                                            // XMLFileNichtVorhanden.
                                                            if((param_str_TagContent=="GeänderterBusSystemAufbauErkannt")&&(DynamicStringValues[2]=="fff fffe9"))
                                                            {
                                                                param_str_TagContent = "GeänderterBusSystemAufbauErkanntModulAntwortetNichtMehr";
                                                                goto CallParentahn;
                                                            }
                                                            // Placeholders are numbered from 1 while the array
                                                            // is indexed from 0. With {"COM3", "12"}, every
                                                            // %/String1/% becomes COM3 and every %/String2/%
                                                            // becomes 12; placeholders without a value stay in
                                                            // the text.
                                                            for (Int16 i = 0; i < DynamicStringValues.Length; i++)
                                                            {
                                                                out_str_MessageBoxErrorMessage = out_str_MessageBoxErrorMessage.Replace("%/String" + (i+1).ToString() + "/%", DynamicStringValues[i]);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            //---------MessageBoxIcon auswählen---------
                                            if (XML_File.ReadToFollowing("MessageBoxIcon"))
                                            {
                                                if (XML_File.IsEmptyElement == false)
                                                {
                                                    // Icon names map onto four MessageBoxIcon values
                                                    // plus None, with aliases folded together: Stop and
                                                    // Error become Hand, Warning becomes Exclamation,
                                                    // and Asterisk becomes Information. An unknown name
                                                    // falls back to Exclamation, while an empty element
                                                    // leaves None.
                                                    String IconValue = XML_File.ReadElementContentAsString().Replace("\t", "");
                                                    switch (IconValue)
                                                    {
                                                        case "Hand":  ///<param name = "Hand">Ein Handsymbol mit kreisförmigem weißen X, erzeugt mit dem rote Kreis; Wappen warnt den Benutzer über einen Vorgang können nicht erfolgreich abgeschlossen werden</param>        
                                                        case "Stop": ///<param name = "Stop">Das gleiche wie "Hand"</param>
                                                        case "Error":///<param name = "Error">Ein Handsymbol mit kreisförmigem weißen X, erzeugt mit dem rote Kreis; Wappen warnt den Benutzer über einen Vorgang können nicht erfolgreich abgeschlossen werden</param>
                                                            out_MBI_MessageBoxIcon = MessageBoxIcon.Hand;
                                                            break;
                                                        case "Question": ///<param name = "Question">Ein Symbol, das aus einem Fragezeichen erzeugt wird</param>
                                                            out_MBI_MessageBoxIcon = MessageBoxIcon.Question;
                                                            break;
                                                        case "Warning":  ///<param name = "Warning">Das gleiche wie "Exclamation"</param>
                                                        case "Exclamation":///<param name = "Exclamation">Ein Symbol, das aus einem Ausrufungszeichen erzeugt wird</param>
                                                            out_MBI_MessageBoxIcon = MessageBoxIcon.Exclamation;
                                                            break;
                                                        case "Information": ///<param name = "Information">Ein Symbol, das aus einem "i" in einem Kreis erzeugt wird</param>
                                                        case "Asterisk": ///<param name = "Asterisk">Das gleiche wie "Information"</param>
                                                            out_MBI_MessageBoxIcon = MessageBoxIcon.Information;
                                                            break;
                                                        case "None": ///<param name = "None">Das Symbol ist nicht anzuzeigen.</param>
                                                            out_MBI_MessageBoxIcon = MessageBoxIcon.None;
                                                            break;
                                                        default:
                                                            out_MBI_MessageBoxIcon = MessageBoxIcon.Exclamation;
                                                            break;
                                                    }
                                                }
                                            }
                                            //---------MessageBoxButtons auswählen---------
                                            if (XML_File.LocalName=="MessageBoxButtons" || XML_File.ReadToFollowing("MessageBoxButtons"))
                                            {
                                                // The LocalName test in the condition above is
                                                // needed because reading the icon with
                                                // ReadElementContentAsString leaves the reader on
                                                // the next node. With whitespace ignored, that node
                                                // is already the MessageBoxButtons start tag when it
                                                // directly follows, and ReadToFollowing alone would
                                                // move past it.
                                                if (XML_File.IsEmptyElement == false)
                                                {
                                                    // An unknown or empty button name keeps a single OK
                                                    // button. The element has to come after the text,
                                                    // and after the icon when there is one.
                                                    String ButtonValue = XML_File.ReadElementContentAsString().Replace("\t", "");
                                                    switch (ButtonValue)
                                                    {
                                                        case "AbortRetryIgnore": /// <param name="AbortRetryIgnore">SymbolMessageBox mit Abbrechen RETRY Schaltflächen ignorieren</param>
                                                            out_MBB_MessageBoxButtons = MessageBoxButtons.AbortRetryIgnore;
                                                            break;
                                                        case "OKCancel":/// <param name="OKCancel">SymbolMessageBox mit OK und Abbrechen-Schaltflächen</param>
                                                            out_MBB_MessageBoxButtons = MessageBoxButtons.OKCancel;
                                                            break;
                                                        case "RetryCancel":/// <param name="RetryCancel">SymbolMessageBox mit Wiederholen und Abbrechen-Schaltflächen</param>
                                                            out_MBB_MessageBoxButtons = MessageBoxButtons.RetryCancel;
                                                            break;
                                                        case "YesNo":/// <param name="YesNo">SymbolMessageBox mit Ja und Nein-Schaltflächen</param>
                                                            out_MBB_MessageBoxButtons = MessageBoxButtons.YesNo;
                                                            break;
                                                        case "YesNoCancel":/// <param name="YesNoCancel">SymbolMessageBox mit Ja-, Nein- und Abbrechen-Schaltflächen</param>
                                                            out_MBB_MessageBoxButtons = MessageBoxButtons.YesNoCancel;
                                                            break;
                                                        case "OK":/// <param name="OK">SymbolMessageBox enthält eine Schaltfläche Standard OK</param>
                                                            out_MBB_MessageBoxButtons = MessageBoxButtons.OK;
                                                            break;
                                                        default:
                                                            out_MBB_MessageBoxButtons = MessageBoxButtons.OK;
                                                            break;
                                                    }
                                                }
                                            }
                                            // The reader is closed here because the caption lookup
                                            // opens the file again to search ProgramCaptions from
                                            // the start.
                                            XML_File.Close();
                                            // A non-empty ErrorHappenedIn appends the language
                                            // text of the ProgramCaption with that name to the
                                            // title after a space: 'Fehler' plus 'Speichern' gives
                                            // 'Fehler Speichern'. With no caption found, the null
                                            // title concatenates as empty and becomes '
                                            // Speichern'. Unlike the other reads, tabs are not
                                            // stripped from this text.
                                            if (param_str_ErrorHappenedIn != "")
                                            {
                                                if (OpenXMLFile(param_str_FileName, out XML_File))
                                                {
                                                    XML_File.MoveToContent();
                                                    if (XML_File.ReadToFollowing("ProgramCaptions"))
                                                    {
                                                        // As in the message search, the reader steps inside
                                                        // the container, then takes the first caption with
                                                        // ReadToFollowing and later ones with
                                                        // ReadToNextSibling.
                                                        XML_File.ReadStartElement();
                                                        bMore = true;
                                                        bFirstCase = true;
                                                        while (bMore)
                                                        {
                                                            if (bFirstCase == true)
                                                            {
                                                                bMore = XML_File.ReadToFollowing("ProgramCaption");
                                                                bFirstCase = false;
                                                            }
                                                            else
                                                            {
                                                                bMore = XML_File.ReadToNextSibling("ProgramCaption");
                                                            }
                                                            if (bMore)
                                                            {
                                                                if (XML_File.HasAttributes)
                                                                {
                                                                    if (XML_File.GetAttribute("Name") == param_str_ErrorHappenedIn)
                                                                    {
                                                                        if (XML_File.ReadToFollowing(param_str_Language))
                                                                        {
                                                                            String Tmpstring = XML_File.ReadElementContentAsString();
                                                                            out_str_MessageBoxErrorMessageCaption = out_str_MessageBoxErrorMessageCaption + " " + Tmpstring;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            //---------Die Fehlermeldung ist nicht vorhanden, deswegen die Fehlermeldung aus den fertigen Library holen---------
                                            if (((ErrorCode > -16535) && ((out_str_MessageBoxErrorMessage == "") || (out_str_MessageBoxErrorMessage == null))))
                                            {
                                                //---------Allgemeiner Fehlercode aber ohne genaue Beschreibung---------
                                                out_str_MessageBoxErrorMessage = EASYBUSCommands.EasyBusFehlerMeldungen.GetEasybusFehlermeldung((Int16)ErrorCode, 0.0, param_str_Language);
                                                // The entry was found but gave no text. For codes
                                                // above -16535, including zero and positive ones,
                                                // the text then comes from the library, with an
                                                // Exclamation icon, one OK button and the title
                                                // '<Error label> <code>', which replaces any caption
                                                // read above. OK is still returned.
                                                out_MBI_MessageBoxIcon = MessageBoxIcon.Exclamation;
                                                out_MBB_MessageBoxButtons = MessageBoxButtons.OK;
                                                String Temp ;
                                                GetLabelFromXMLFile(param_str_FileName, "Error", param_str_Language, out Temp);
                                                Temp = Temp + " " + ErrorCode.ToString();
                                                out_str_MessageBoxErrorMessageCaption = Temp;
                                            }
                                            // This is the only path that reports OK.
                                            return ErrorReport.ProgrammErrors.OK;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Reached when the file has no first node, no container or no entry with this
                    // name.
                    XML_File.Close();
                }
                //---------Die Fehlermeldung ist nicht vorhanden, deswegen die Fehlermeldung aus den fertigen Library holen---------
                if (((ErrorCode > -16535) && ((out_str_MessageBoxErrorMessage == "") || (out_str_MessageBoxErrorMessage == null))))
                {
                    //---------Allgemeiner Fehlercode aber ohne genaue Beschreibung---------
                    out_str_MessageBoxErrorMessage = EASYBUSCommands.EasyBusFehlerMeldungen.GetEasybusFehlermeldung((Int16)ErrorCode, 0.0, param_str_Language);
                    // The outputs are filled here even though the result below signals failure, so
                    // a caller that ignores the code still has text to show.
                    out_MBI_MessageBoxIcon = MessageBoxIcon.Exclamation;
                    out_MBB_MessageBoxButtons = MessageBoxButtons.OK;
                    String Temp;
                    GetLabelFromXMLFile(param_str_FileName, "Error", param_str_Language, out Temp);
                    Temp = Temp + " " + ErrorCode.ToString();
                    out_str_MessageBoxErrorMessageCaption = Temp;
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the lookup, such as malformed XML or a short
                // DynamicStringValues array, is logged here. Frame 0 of this new stack trace is
                // this method. Execution then falls through to XMLFileNichtVorhanden, and the
                // outputs keep what was set before the throw.
                StackTrace ST = new StackTrace(true);
                String Temp = "Delegate Callback-Function: " + ST.GetFrame(0).GetMethod().ToString() + "in File: " + ST.GetFrame(0).GetFileName() + " in Line: " + ST.GetFrame(0).GetFileLineNumber().ToString();
                EventLogging.WriteEventLog(Temp +" failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), ex, EventLogEntryType.Error);
            }
            return ErrorReport.ProgrammErrors.XMLFileNichtVorhanden;
        }
        
        #endregion
        #region "überprüft DLL Dateien"
        /// <summary>
        /// checkt die DLL Dateien  und geht völlig automatisch vor
        /// 
        /// es werden alle Dateien im Programmpfad und im System32 Pfad darauf überprüft, ob sie als DLL geladen wurden
        /// wenn dann an Hand der Versionsnummer sicherstellen, dass die richtige verwendet wird
        /// </summary>
        /// <returns>entweder OK wenn alle DLLs aktuell sind, oder den Fehlercode, wo es fehlschlug</returns>
        public static ErrorReport.ProgrammErrors CheckDLLVersions()
        {
            // The names come from the current working directory, which need not be the
            // executable's folder, and each is checked against the DLLFile entries. A DLL without
            // an entry is accepted. Any other non-OK result is shown in a message box, with file,
            // actual and required version as the dynamic strings, and ends the check. EASYB32E.dll
            // in system32 is checked last and must be listed.
            String strPath = Directory.GetCurrentDirectory();
            String[] DirEntries = Directory.GetFiles(strPath);
            String[] DLLFiles = new String[0];

            for (Int16 i = 0; i < DirEntries.Length; i++)
            {   //alle dlls raussuchen und in das stringarray aufnehmen
                // The test is case-sensitive and matches anywhere in the path: 'x.dll' and 'X.DLL'
                // pass, 'x.Dll' does not, and 'x.dll.config' does.
                if ((DirEntries[i].Contains(".dll")) || (DirEntries[i].Contains(".DLL")))
                {
                    Array.Resize(ref DLLFiles, DLLFiles.Length + 1);
                    DLLFiles[DLLFiles.Length - 1] = DirEntries[i];
                }
            }
            String VGLwert1, VGLwert2;
            for (Int16 i = 0; i < DLLFiles.Length; i++)
            {//von allen dlls die DLL-Version nachfragen und mit der XML Datei vergleichen
                // Each call reopens the XML file. A missing or malformed file returns a code other
                // than DLLNichtExistent and so stops the check at the first DLL.
                ErrorReport.ProgrammErrors PE = GetMinimumDLLVersion(EASYBUSCommands.SystemInformation.XML_Path, DLLFiles[i], out VGLwert1, out VGLwert2);
                if (PE != ErrorReport.ProgrammErrors.OK)
                {
                    if (PE != ErrorReport.ProgrammErrors.DLLNichtExistent)
                    {
                        // The order file, actual version, required version fills %/String1/% to
                        // %/String3/% in the message text.
                        String[] StringData = { DLLFiles[i], VGLwert1, VGLwert2 };
                        ErrorReport.ShowMessageBox(PE, StringData);
                        return PE;
                    }
                }
            }
            // Math.Max keeps at least one slot, so index 0 exists even when no DLL was found
            // (length 0 becomes 1). Slot 0 is then overwritten because the earlier entries are no
            // longer needed.
            Array.Resize(ref DLLFiles, Math.Max(DLLFiles.Length, 1));
            DLLFiles[0] = Environment.GetEnvironmentVariable("SystemRoot") + "\\system32\\EASYB32E.dll";
            // Unlike the loop, DLLNichtExistent is not tolerated here, so EASYB32E.dll must have
            // an entry in the file.
            ErrorReport.ProgrammErrors PEH = GetMinimumDLLVersion(EASYBUSCommands.SystemInformation.XML_Path, DLLFiles[0], out VGLwert1, out VGLwert2);
            if (PEH != ErrorReport.ProgrammErrors.OK)
            {
                String[] StringData = { DLLFiles[0], VGLwert1, VGLwert2 };
                ErrorReport.ShowMessageBox(PEH, StringData);
                return PEH;
            }
            return ErrorReport.ProgrammErrors.OK;
        }

        /// <summary>
        /// The DLLFile entry whose Name matches the DLL's file name is looked up in HauptMenü.XML
        /// under param_str_FileName. Its four-part MinimumVersion is parsed and compared part by
        /// part with the file's version resource. param_str_FileName is used as a direct prefix, so
        /// it must end with a directory separator; since the name contains '.XML', OpenXMLFile adds
        /// no extension. The out values stay empty unless an entry matched.
        /// </summary>
        private static ErrorReport.ProgrammErrors GetMinimumDLLVersion(String param_str_FileName, String param_str_DLLName, out String out_str_VersionIs, out String out_str_VersionShould)
        {
            out_str_VersionIs = out_str_VersionShould = "";
            XmlReader XML_File;
            if (OpenXMLFile(param_str_FileName + "HauptMenü.XML", out XML_File))
            {
                if (XML_File.Read())
                {
                    if (XML_File.ReadToFollowing("DLLVersionCheck"))
                    {
                        // ReadStartElement steps inside DLLVersionCheck, so the first DLLFile is
                        // found with ReadToFollowing and each later one with ReadToNextSibling.
                        XML_File.ReadStartElement();
                        bool bMore = true;
                        bool bFirstCase = true;
                        while (bMore)
                        {
                            if (bFirstCase == true)
                            {
                                bMore = XML_File.ReadToFollowing("DLLFile");
                                bFirstCase = false;
                            }
                            else
                            {
                                bMore = XML_File.ReadToNextSibling("DLLFile");
                            }
                            if (bMore)
                            {
                                if (XML_File.HasAttributes)
                                {
                                    // FilePath must be System32Path or ApplicationPath. With any
                                    // other value PathDir stays empty, and String.Replace throws
                                    // ArgumentException for an empty search string.
                                    String PathDir="";
                                    if (XML_File.GetAttribute("FilePath") == "System32Path")
                                    {
                                        PathDir = Environment.GetEnvironmentVariable("SystemRoot") + "\\system32\\";
                                    }
                                    else if (XML_File.GetAttribute("FilePath") == "ApplicationPath")
                                    {
                                        PathDir = Directory.GetCurrentDirectory() + "\\";
                                    }
                                    // The directory prefix is built the same way as the paths in
                                    // CheckDLLVersions, so Replace strips it exactly and only the
                                    // file name is compared. For example,
                                    // '<system32>\easyb32e.dll' with System32Path compares
                                    // EASYB32E.DLL with the uppercased Name.
                                    if (XML_File.GetAttribute("Name").ToUpper() == param_str_DLLName.Replace(PathDir, "").ToUpper())
                                    {
                                        String Temp = XML_File.GetAttribute("MinimumVersion");
                                        // The attribute is copied before Close, so the early
                                        // returns below need no Close of their own.
                                        XML_File.Close();
                                        out_str_VersionShould = Temp;
                                        //---------aufsplitten in die einzelnen Zahlenbereiche---------
                                        Int32 intA = Convert.ToInt32(Temp.Remove(Temp.IndexOf(".")));
                                        Temp = Temp.Remove(0, Temp.IndexOf(".") + 1);
                                        Int32 intB = Convert.ToInt32(Temp.Remove(Temp.IndexOf(".")));
                                        Temp = Temp.Remove(0, Temp.IndexOf(".") + 1);
                                        Int32 intC = Convert.ToInt32(Temp.Remove(Temp.IndexOf(".")));
                                        Temp = Temp.Remove(0, Temp.IndexOf(".") + 1);
                                        Int32 intD = Convert.ToInt32(Temp);
                                        // GetVersionInfo throws FileNotFoundException when the DLL
                                        // is absent, and this method does not catch it.
                                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(param_str_DLLName);
                                        out_str_VersionIs = fvi.FileVersion;
                                        if (intA < fvi.FileMajorPart)
                                        {
                                            return  (ErrorReport.ProgrammErrors.OK);
                                        }
                                        else if (intA > fvi.FileMajorPart)
                                        {
                                            return  (ErrorReport.ProgrammErrors.DLLVersionZuAlt);
                                        }

                                        if (intB < fvi.FileMinorPart)
                                        {
                                            return  (ErrorReport.ProgrammErrors.OK);
                                        }
                                        else if (intB > fvi.FileMinorPart)
                                        {
                                            return  (ErrorReport.ProgrammErrors.DLLVersionZuAlt);
                                        }

                                        if (intC < fvi.FileBuildPart)
                                        {
                                            return  (ErrorReport.ProgrammErrors.OK);
                                        }
                                        else if (intC > fvi.FileBuildPart)
                                        {
                                            return  (ErrorReport.ProgrammErrors.DLLVersionZuAlt);
                                        }

                                        if (intD < fvi.FilePrivatePart)
                                        {
                                            return  (ErrorReport.ProgrammErrors.OK);
                                        }
                                        else if (intD > fvi.FilePrivatePart)
                                        {
                                            return  (ErrorReport.ProgrammErrors.DLLVersionZuAlt);
                                        }
                                        return  (ErrorReport.ProgrammErrors.OK);
                                    }
                                }
                            }
                        }
                        // No DLLFile entry matched. CheckDLLVersions accepts this for DLLs in the
                        // working directory but not for EASYB32E.dll.
                        XML_File.Close();
                        return (ErrorReport.ProgrammErrors.DLLNichtExistent);
                    }
                    else
                    {
                        XML_File.Close();
                        // The file opened but has no DLLVersionCheck section.
                        return  (ErrorReport.ProgrammErrors.XMLFileHatDasFalscheFormat);
                    }
                }
                else
                {
                    XML_File.Close();
                    // Read returned false, so the file yielded no first node.
                    return ErrorReport.ProgrammErrors.KonnteXMLFileNichtÖffnen;
                }
            }
            return ErrorReport.ProgrammErrors.XMLFileNichtVorhanden;
        }
        #endregion
        #region "sucht nach Label"
        /// <summary>
        /// The search finds the ProgramCaption whose Name equals param_str_Tag after the
        /// ProgramCaptions element and returns its language text, with true on success. With an
        /// empty tag, a missing file or no match, the content is empty and the result is false.
        /// BuildMessageBox uses the content without checking the flag and relies on the empty
        /// default.
        /// </summary>
        public static Boolean GetLabelFromXMLFile(String param_str_FileName, String param_str_Tag, String param_str_Language, out String param_str_Content)
        {
            param_str_Content = "";
            if (param_str_Tag != "")
            {
                XmlReader XMLFile;
                if (OpenXMLFile(param_str_FileName, out XMLFile))
                {
                    XMLFile.MoveToContent();
                    // The ProgramCaption search below is not bounded by this element, so captions
                    // anywhere later in the file are searched as well.
                    if (XMLFile.ReadToFollowing("ProgramCaptions"))
                    {
                        while (XMLFile.ReadToFollowing("ProgramCaption"))
                        {
                            if (XMLFile.HasAttributes)
                            {
                                if (XMLFile.GetAttribute("Name") == param_str_Tag)
                                {
                                    if (XMLFile.ReadToFollowing(param_str_Language))
                                    {
                                        // Real tabs and line breaks are removed first. Then the
                                        // four-character sequence backslash-n backslash-r typed in
                                        // the file becomes one newline, so 'Zeile1\n\rZeile2'
                                        // turns into two lines, while a line break in the XML
                                        // source only joins the lines.
                                        param_str_Content = XMLFile.ReadElementContentAsString().Replace("\t", "").Replace("\n", "").Replace("\r", "").Replace("\\n\\r", "\n");
                                        XMLFile.Close();
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    // Reached when no caption matched, or when ProgramCaptions is missing.
                    XMLFile.Close();
                }
            }
            return false;
        }
        #endregion
    }
}
