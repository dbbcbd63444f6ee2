/*
 * Relabels Windows Forms menus and toolbars for a chosen language by looking each item's Name up
 * in an XML file through myXMLFunctions and applying the text, tooltip and image it returns.
 * SetMainMenuNames walks a menu strip three levels deep, fills combo box entries and widths, and
 * stops at the first failed lookup after showing a message box. SetToolBarMenuNames handles only
 * toolbar buttons, sets tooltips and images, and carries on past failed lookups. Images are loaded
 * from a given folder. Both methods are static and share no state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EASYBUSFunctions
{
    public static class MenuOperations
    {
        /// <summary>
        /// setzt die Beschriftung des Hauptmenüs gemäß Spracheinstellung
        /// </summary>
        /// <param name="ref_MenuStrip">Hauptmenü</param>
        /// <param name="param_str_AbsoluteXMLFilePathAndName"></param>
        /// <param name="param_str_AbsoluteImagePath"></param>
        /// <param name="param_str_LanguageNameInEnglish">Beschreibung entsprechend der Spracheinstellung in der XML-Datei</param>
        /// <param name="out_LanguageNameInSystemLanguage">Beschreibung entsprechend der Spracheinstellung in der XML-Datei</param>
        public static ErrorReport.ProgrammErrors SetMainMenuNames(ref MenuStrip ref_MenuStrip, string param_str_AbsoluteXMLFilePathAndName, string param_str_AbsoluteImagePath, string param_str_LanguageNameInEnglish, out string out_LanguageNameInSystemLanguage)
        {
            // This starting value is returned unchanged when the strip has no items, so an empty
            // menu reports XMLFileNichtVorhanden rather than OK.
            ErrorReport.ProgrammErrors CommandResult = ErrorReport.ProgrammErrors.XMLFileNichtVorhanden;
            string absolutfilepathandname = param_str_AbsoluteXMLFilePathAndName;
            // The English language name is passed both as the lookup key and as the language, and
            // the localized name goes to the out parameter; the returned status is not checked.
            myXMLFunctions.GetLabelFromXMLFile(param_str_AbsoluteXMLFilePathAndName, param_str_LanguageNameInEnglish, param_str_LanguageNameInEnglish, out out_LanguageNameInSystemLanguage);
            string Beschriftung;
            string ImageFile;
            string TooltipText;
            for (short X = 0; X <= ref_MenuStrip.Items.Count - 1; X++)
            {
                // Any exception while handling one top-level item is swallowed by the empty catch,
                // and the loop moves on to the next top-level item. The rest of the current item's
                // sub-items then keep their old properties. Such exceptions include the cast below
                // when the item is no ToolStripMenuItem, a missing image file, or combo entries on
                // an item that is not a combo box.
                try
                {
                    ToolStripMenuItem mnu_MenuItem = (ToolStripMenuItem)ref_MenuStrip.Items[X];
                    string[] comboBoxInithString;
                    // Items are matched to XML entries by their Name, not their Text;
                    // comboBoxInithString carries the entries for a combo box and is empty for
                    // plain items.
                    CommandResult = myXMLFunctions.GetMenuCaption(absolutfilepathandname, ref_MenuStrip.Items[X].Name.ToString(), param_str_LanguageNameInEnglish, out Beschriftung, out ImageFile, out TooltipText, out  comboBoxInithString);
                    if (CommandResult == ErrorReport.ProgrammErrors.OK)
                    {
                        ref_MenuStrip.Items[X].Text = Beschriftung;
                        ref_MenuStrip.Items[X].ToolTipText = TooltipText;
                        if (ImageFile != "")
                        {
                            // The image path is the folder, a backslash and the file name;
                            // FromFile throws on a missing file, which the catch above absorbs.
                            ref_MenuStrip.Items[X].Image = Image.FromFile(param_str_AbsoluteImagePath + "\\" + ImageFile);
                        }

                        // Convert.ToInt16 overflows beyond 32767 sub-items; that exception is also
                        // caught by the outer catch.
                        short icnt = Convert.ToInt16(mnu_MenuItem.DropDownItems.Count);
                        for (short i = 0; i <= icnt - 1; i++)
                        {
                            // Under HM_Fenster only sub-items 0, 1 and 2 are relabeled; the loop
                            // breaks once i reaches 3, leaving later entries as they are.
                            if (ref_MenuStrip.Items[X].Name == "HM_Fenster" & i > 2)
                            {
                                break;
                            }

                            // The lookup also runs for separators; the type test below ignores
                            // their result, but it still overwrites CommandResult, which may then
                            // be what the method returns.
                            CommandResult = myXMLFunctions.GetMenuCaption(absolutfilepathandname, mnu_MenuItem.DropDownItems[i].Name.ToString(), param_str_LanguageNameInEnglish, out Beschriftung, out ImageFile, out TooltipText, out comboBoxInithString);
                            // Type names are compared exactly, so subclasses of the named types do
                            // not match.
                            if (mnu_MenuItem.DropDownItems[i].GetType().ToString() != "System.Windows.Forms.ToolStripSeparator")
                            {
                                if (CommandResult == ErrorReport.ProgrammErrors.OK)
                                {
                                    mnu_MenuItem.DropDownItems[i].Text = Beschriftung;
                                    mnu_MenuItem.DropDownItems[i].ToolTipText = TooltipText;
                                    if (ImageFile != "")
                                    {
                                        mnu_MenuItem.DropDownItems[i].Image = Image.FromFile(param_str_AbsoluteImagePath + "\\" + ImageFile);
                                    }

                                    //ComboBoxen und NumericLabels entdecken
                                    if (comboBoxInithString.Length > 0)
                                    {
                                        short longesttextlength = 0;
                                        ((ToolStripComboBox)mnu_MenuItem.DropDownItems[i]).Items.Clear();
                                        (((ToolStripComboBox)(mnu_MenuItem.DropDownItems[i]))).Items.AddRange(comboBoxInithString);
                                        for (short idxForeach = 0; idxForeach <= comboBoxInithString.Length - 1; idxForeach++)
                                        {
                                            if (longesttextlength < comboBoxInithString[idxForeach].Length)
                                            {
                                                longesttextlength = (short)comboBoxInithString[idxForeach].Length;
                                            }
                                        }

                                        // Character width is estimated as three quarters of the
                                        // font size in points: an 8 pt font gives 6 per character,
                                        // and a longest entry of 20 characters yields a
                                        // DropDownWidth of 120. The short cast drops any fraction.
                                        double lenghthofcharacter = ((ToolStripComboBox)mnu_MenuItem.DropDownItems[i]).Font.SizeInPoints * 0.75F;
                                        short dropdownwidht = (short)(lenghthofcharacter * longesttextlength);
                                        ((ToolStripComboBox)mnu_MenuItem.DropDownItems[i]).DropDownWidth = dropdownwidht;
                                    }
                                }
                                else
                                {
                                    // A failed lookup on a second-level item shows a message
                                    // naming it and ends the whole method, so all later items stay
                                    // untranslated.
                                    ErrorReport.ProgrammErrors tmpResult = CommandResult;
                                    ErrorReport.ShowMessageBox(tmpResult, mnu_MenuItem.DropDownItems[i].Name);
                                    return CommandResult;
                                }

                                //Untermenü entdecken
                                if (mnu_MenuItem.GetType().ToString() == "System.Windows.Forms.ToolStripMenuItem")
                                {
                                    // Only sub-items whose exact type is ToolStripMenuItem get
                                    // their own children relabeled; levels below that are not
                                    // visited.
                                    if (mnu_MenuItem.DropDownItems[i].GetType().ToString() == "System.Windows.Forms.ToolStripMenuItem")
                                    {
                                        // This inner try keeps a failure at the third level from
                                        // abandoning the remaining second-level items. Only the
                                        // rest of this sub-item's children are skipped.
                                        try
                                        {
                                            if (((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems != null)
                                            {
                                                int tmpcount = ((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems.Count;
                                                for (int tmpone = 0; tmpone <= tmpcount - 1; tmpone++)
                                                {
                                                    CommandResult = myXMLFunctions.GetMenuCaption(absolutfilepathandname, ((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems[tmpone].Name.ToString(), param_str_LanguageNameInEnglish, out Beschriftung, out ImageFile, out TooltipText, out comboBoxInithString);
                                                    if (CommandResult == ErrorReport.ProgrammErrors.OK)
                                                    {
                                                        (((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems[tmpone]).Text = Beschriftung;
                                                        (((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems[tmpone]).ToolTipText = TooltipText;
                                                        if (ImageFile != "")
                                                        {
                                                            (((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems[tmpone]).Image = Image.FromFile(param_str_AbsoluteImagePath + "\\" + ImageFile);
                                                        }

                                                        //ComboBoxen und NumericLabels entdecken
                                                        if (comboBoxInithString.Length > 0)
                                                        {
                                                            short longesttextlength = 0;
                                                            ((ToolStripComboBox)(((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems[tmpone])).Items.Clear();
                                                            (((ToolStripComboBox)(((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems[tmpone]))).Items.AddRange(comboBoxInithString);
                                                            for (short idxForeach = 0; idxForeach <= comboBoxInithString.Length - 1; idxForeach++)
                                                            {
                                                                if (longesttextlength < comboBoxInithString[idxForeach].Length)
                                                                {
                                                                    longesttextlength = (short)comboBoxInithString[idxForeach].Length;
                                                                }
                                                            }

                                                            double lenghthofcharacter = ((ToolStripComboBox)(((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems[tmpone])).Font.SizeInPoints * 0.75F;
                                                            short dropdownwidht = (short)(lenghthofcharacter * longesttextlength);
                                                            ((ToolStripComboBox)(((ToolStripMenuItem)(mnu_MenuItem.DropDownItems[i])).DropDownItems[tmpone])).DropDownWidth = dropdownwidht;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ErrorReport.ProgrammErrors tmpResult = CommandResult;
                                                        // The message names the parent second-level item,
                                                        // not the third-level entry whose lookup failed, and
                                                        // the method returns at once.
                                                        ErrorReport.ShowMessageBox(tmpResult, mnu_MenuItem.DropDownItems[i].Name);
                                                        return CommandResult;
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A failed lookup for a top-level item likewise stops the method
                        // immediately.
                        ErrorReport.ProgrammErrors tmpResult = CommandResult;
                        ErrorReport.ShowMessageBox(tmpResult, ref_MenuStrip.Items[X].Name.ToString());
                        return CommandResult;
                    }
                }
                catch
                {
                }
            }
            // Reached when no lookup failure returned early; the value is whatever the last lookup
            // yielded, or the starting value if there were none.
            return CommandResult;
        }

        /// <summary>
        /// setzt die Beschriftung der ToolTipps der Toolbar gemäß Spracheinstellung
        /// </summary>
        /// <param name="ref_ToolStrip">Toolbar</param>
        /// <param name="param_str_AbsoluteXMLFilePathAndName"></param>
        /// <param name="param_str_AbsoluteImagePath"></param>
        /// <param name="param_str_LanguageNameInEnglish">Beschreibung entsprechend der Spracheinstellung in der XML-Datei</param>
        public static ErrorReport.ProgrammErrors SetToolBarMenuNames(ref ToolStrip ref_ToolStrip, string param_str_AbsoluteXMLFilePathAndName, string param_str_AbsoluteImagePath, string param_str_LanguageNameInEnglish)
        {
            // Unlike the main menu method, any exception here ends the method with
            // XMLFileHatDasFalscheFormat. This covers a missing image file and an overflowing
            // count conversion.
            try
            {
                ErrorReport.ProgrammErrors CommandResult = ErrorReport.ProgrammErrors.XMLFileNichtVorhanden;
                // X holds the item count, read once before looping; Convert.ToInt16 throws above
                // 32767 items.
                for (Int16 X = Convert.ToInt16(ref_ToolStrip.Items.Count), idxFOR = 0; idxFOR < X; idxFOR++)
                {
                    // Only items whose exact type is ToolStripButton are looked up; others keep
                    // their properties. With no buttons at all, the starting XMLFileNichtVorhanden
                    // is returned.
                    if (ref_ToolStrip.Items[idxFOR].GetType().ToString() == "System.Windows.Forms.ToolStripButton")
                    {
                        string Beschriftung;
                        string ImageFile;
                        string TooltipText;
                        // Beschriftung is fetched but not used, so toolbar buttons receive only a
                        // tooltip and an image.
                        CommandResult = myXMLFunctions.GetToolBarMenuCaption(param_str_AbsoluteXMLFilePathAndName, ref_ToolStrip.Items[idxFOR].Name, param_str_LanguageNameInEnglish, out  Beschriftung, out ImageFile, out TooltipText);
                        if (CommandResult == ErrorReport.ProgrammErrors.OK)
                        {
                            ref_ToolStrip.Items[idxFOR].ToolTipText = TooltipText;
                            if (ImageFile != "")
                            {
                                ref_ToolStrip.Items[idxFOR].Image = Image.FromFile(param_str_AbsoluteImagePath + "\\" + ImageFile);
                            }
                        }
                        else
                        {
                            // A failed lookup shows a message but the loop continues with the
                            // remaining buttons, so the returned status reflects only the last
                            // button looked up.
                            ErrorReport.ProgrammErrors tmpResult = CommandResult;
                            ErrorReport.ShowMessageBox(tmpResult, ref_ToolStrip.Items[idxFOR].Name.ToString());
                        }
                    }
                }
                return CommandResult;
            }
            catch (Exception)
            {
                return ErrorReport.ProgrammErrors.XMLFileHatDasFalscheFormat;
            }
        }

    }
}
