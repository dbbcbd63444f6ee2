/*
 * Holds the program's settings in four groups (CSV, security, window, general) and persists them
 * in a single XML file in the application directory. The constructor creates every group,
 * LoadDataFromXMLFile overwrites their fields from the file by element name, and
 * StoreDataInXMLFile writes the current values back. When loading, a missing or unreadable
 * optional entry falls back to a fixed value. An unreadable required entry stops only its own
 * group, and the error is logged. If the file is absent or cannot be parsed, loading writes a new
 * file from the current values and returns false.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using static NeedfulThings.SystemInfo;

using System.Collections;

using EASYBUSCommands;

using System.Windows.Forms;
using System.Drawing;

using System.Xml.Serialization;
using System.Xml;


namespace EBS20MGlobals
{

#region "cl_EBS20MSettings"

	#region cl_EBS20MSettings ----------------------------------------------
	/// <summary>
	/// CLASS: cl_EBS20MSettings
	/// Descirption: holds the program settings and stores them in a xml-file
	/// Inputs: none
	/// Outputs: none
	/// </summary>
	#endregion
	public class cl_EBS20MSettings
	{

	#region "Subklassen"

		#region class cl_CSVSettings
		/// <summary>
		/// SubClass: Medthods relating to CSV Settings
		/// </summary>
		public class cl_CSVSettings
		{
			public bool DataReduction;
			/// <summary>
			/// Neither XML method writes or reads this field, unlike GeneralSettings.UseAlarmHorn,
			/// so it stays false whatever the file holds.
			/// </summary>
			public bool UseAlarmHorn;
			public bool UseWindowsTimeFormat;
			/// <summary>
			/// Text qualifier, a single double quote by default; it is stored and read back as
			/// element text.
			/// </summary>
			public string TextSeperator = "\"";
			/// <summary>
			/// Field separator, a semicolon by default. It is the first CSV value read, so if it is
			/// missing from the file, nothing in the CSV group changes.
			/// </summary>
			public string SeperatorString = ";";
		}
		#endregion

		#region class cl_SecuritySettings
		/// <summary>
		/// SubClass: Medthods relating to Security Settings
		/// </summary>
		public class cl_SecuritySettings
		{
			public bool UseAuthentification;
			public bool StoreUserActionsInDatabase;
			/// <summary>
			/// Defaults to true. It is read last in the Security group, so if it is missing, the
			/// two values before it are already loaded and this one keeps true.
			/// </summary>
			public bool UseSameTableNumberAfterRestart = true;
		}
		#endregion

		#region class cl_WindowPreferences
		/// <summary>
		/// SubClass: Methods relating to stroing Preferences related to the appearance of the Program and Modul Windows
		/// </summary>
		public class cl_WindowPreferences
		{
			/// <summary>
			/// A fresh object describes an 834 by 718 window at point (0,0); these are the values
			/// kept when the file supplies none.
			/// </summary>
			int priv_Height = 718, priv_Width = 834;
			int priv_X_Position, priv_Y_Position;
			public System.Windows.Forms.FormWindowState priv_FormWindowState;


			/// <summary>
			/// Gets or sets the location of the window.
			/// </summary>
			/// <value>The location.</value>
			public System.Drawing.Point Location
			{
				set { priv_X_Position = value.X; priv_Y_Position = value.Y; }
				get { return new Point(priv_X_Position, priv_Y_Position); }
			}

			/// <summary>
			/// Gets or sets the size.
			/// </summary>
			/// <value>The size.</value>
			public Size Size
			{
				// Writes the backing fields without the >30 check that Width and Height apply, so
				// Size = new Size(10, 10) is stored as given; the Width and Height getters later
				// turn each 10 into 50.
				set { priv_Width = value.Width; priv_Height = value.Height; }
				get { return new Size(priv_Width, priv_Height); }
			}

			/// <summary>
			/// Gets or sets the height.
			/// </summary>
			/// <value>The height.</value>
			public int Height { 
				// Values of 30 or less are ignored and the previous height is kept: Height = 20
				// leaves 718 in a fresh object, and 30 itself is rejected too.
				set {if (value > 30) priv_Height = value;} 
				// Repairs a stored value below 30, for instance one set through Size, to 50 and
				// keeps it. A read can therefore change state, and because StoreDataInXMLFile
				// reads through this getter, the file never receives a height under 30.
				get { if (priv_Height < 30) priv_Height = 50; return priv_Height; } 
			}

			/// <summary>
			/// Gets or sets the width.
			/// </summary>
			/// <value>The width.</value>
			public int Width
			{
				set { if (value > 30) priv_Width = value; }
				// Same rule as Height: the setter rejects 30 or less, and the getter replaces
				// anything under 30 with 50 and stores it.
				get { if (priv_Width < 30) priv_Width = 50; return priv_Width; }
			}

			/// <summary>
			/// Gets or sets the X position.
			/// </summary>
			/// <value>The X position.</value>
			public int X { get { return priv_X_Position; } set { priv_X_Position = value; } }

			/// <summary>
			/// Gets or sets the Y position.
			/// </summary>
			/// <value>The Y position.</value>
			public int Y { get { return priv_Y_Position; } set { priv_Y_Position = value; } }

			/// <summary>
			/// Gets or sets the state of the form window.
			/// </summary>
			/// <value>The state of the form window.</value>
			public FormWindowState FormWindowState { get { return priv_FormWindowState; } set { priv_FormWindowState = value; } }
		}
		#endregion

		#region class cl_GeneralSetting
		/// <summary>
		/// SubClass: Medthods relating to storing General Settings
		/// </summary>
		public class cl_GeneralSettings
		{
            public bool ShowCPULoad;
            public bool UseAlarmHorn;
            /// <summary>
            /// A required General entry: if it is missing from the file, every General value read
            /// after it keeps its current value.
            /// </summary>
            public int TimeDeviation = 25;
            public bool EBBOutSupport;
            public bool EnableEBBOutSupport;
            public bool UseExactTimeStamp;			
			/// <summary>
			/// Stored in the file as the enum's integer value and mapped back with NumToEnum on
			/// load.
			/// </summary>
			public Sprache SystemLanguage = Sprache.PoorEnglish;
			/// <summary>
			/// Built from DirectoryPath.Personal, a backslash, the entry assembly's name and
			/// ".db3"; for an entry assembly named EBS20M the file part is "EBS20M.db3".
			/// </summary>
			public string DataBaseNameAndPath = DirectoryPath.Personal.ToString() + "\\" + Assembly.GetEntryAssembly().GetName().Name + ".db3";
			/// <summary>
			/// Holds file name strings added only by LoadDataFromXMLFile from children of the
			/// GarbageFiles element, with duplicates skipped there.
			/// </summary>
			public ArrayList GarbageFiles = new ArrayList();

			//Einstellungen des HMI-Moduls
			public bool ModulAnsichtAktiv = true;
			/// <summary>
			/// The value 300 is also the fallback used when the file lacks this entry or it fails
			/// to convert.
			/// </summary>
			public int ModulAnsichtBreite = 300;

		}
		#endregion

	#endregion

		#region "Vars"

		/// <summary>
		/// Load assigns into these existing group objects rather than replacing them, so references
		/// to a group taken before loading see the loaded values.
		/// </summary>
		public cl_CSVSettings CSV;
		public cl_SecuritySettings Security;
		public cl_WindowPreferences WindowPreferences;
		public cl_GeneralSettings GeneralSettings;

		#endregion

		#region "Constructors"

		/// <summary>
		/// Constructor: CLASS: cl_EBS20MSettings
		/// Descirption: 
		/// Inputs: none
		/// Outputs: none
		/// </summary>

		public cl_EBS20MSettings()
		{
			// Must run before any load or store, because both dereference all four groups without
			// null checks.
			InitializeComponents();
		}

		#endregion

		#region "Properties"

		#region Private ReadOnly
		private string StoragePathAndFileName
		{
			// The file name is appended without a separator, so an ApplicationPath of C:\App\
			// gives C:\App\EBS20M.set, while C:\App would give C:\AppEBS20M.set.
			get { return Globals.ApplicationPath + "EBS20M.set"; }
		}
		#endregion

		#endregion

		#region "Methods"

		#region private void InitializeComponents()
		/// <summary>
		///	Method: InitializeComponents
		/// Description: inits subcomponents
		/// </summary>
		private void InitializeComponents()
		{

			// Each group starts with its field initialisers (semicolon separator, 834 by 718
			// window, ModulAnsichtBreite 300), and these stay in effect for anything the file does
			// not override.
			CSV = new cl_CSVSettings();
			Security = new cl_SecuritySettings();
			WindowPreferences = new cl_WindowPreferences();
			GeneralSettings = new cl_GeneralSettings();
		}
		#endregion

		/// <summary>
		/// Function: StoreDataInXMLFile
		/// 
		/// Description: stores the settings in a xml-file
		/// </summary>
		/// <returns></returns>
		public bool StoreDataInXMLFile()
		{
			// Any failure after the file-creation step is logged and rethrown wrapped, so the
			// method either returns true or throws; it never returns false.
			try
			{
				#region Create CVS File

				// XmlDocument.Save below creates or overwrites the file on its own but needs the
				// directory to exist, which this block ensures first.
				if (File.Exists(StoragePathAndFileName) == false)
				{
					try
					{
						if (Directory.Exists(Globals.ApplicationPath) == false)
						{
							System.IO.Directory.CreateDirectory(Globals.ApplicationPath);
						}

						// The stream is closed at once, because only the empty file is wanted
						// here.
						FileStream fs = File.Create(StoragePathAndFileName);
						fs.Close();
						fs.Dispose();
					}
					catch (Exception tmpErr)
					{
						// A creation failure is only logged and not rethrown, so the method still
						// goes on to build and save the document. Frame 0 is this method; its file
						// and line come from debug symbols and read 0 without them.
						StackTrace tmpST = new StackTrace(true);
						string tmpMethod = "Function: " + tmpST.GetFrame(0).GetMethod().ToString() + " in Line: " + tmpST.GetFrame(0).GetFileLineNumber().ToString();
						ErrorLogging.EventLogging.WriteEventLog(tmpMethod + " failed...\n",
																																										Assembly.GetExecutingAssembly(),
																																										tmpErr, EventLogEntryType.Error);
					}
				}
				#endregion

				#region Write Infos to file
				
				#region Create XML-Dokument

				XmlDocument tmpXMLDoc = new XmlDocument();

				// The root name carries the current UTC file time, for example EBS_20_M_Settings_
				// followed by a long digit string, so it differs on every save; the loader
				// therefore matches only the prefix.
				XmlNode tmpBaseNode = tmpXMLDoc.CreateElement("EBS_20_M_Settings_" + DateTime.UtcNow.ToFileTimeUtc().ToString());

				//CSV
				tmpBaseNode.AppendChild(tmpXMLDoc.CreateElement("CSV"));
				// ChildNodes[0] is the CSV element only because groups are appended in the order
				// CSV, Security, WindowPreferences, General. ImportNode with deep = true copies
				// the helper's element into tmpXMLDoc, since AppendChild accepts only nodes owned
				// by the same document.
				tmpBaseNode.ChildNodes[0].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("CSV.SeperatorString", CSV.SeperatorString), true));
				tmpBaseNode.ChildNodes[0].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("CSV.TextSeperator", CSV.TextSeperator), true));
				tmpBaseNode.ChildNodes[0].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("CSV.DataReduction", CSV.DataReduction), true));
				tmpBaseNode.ChildNodes[0].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("CSV.UseWindowsTimeFormat", CSV.UseWindowsTimeFormat), true));

				//Security
				tmpBaseNode.AppendChild(tmpXMLDoc.CreateElement("Security"));
				// Index 1 is Security. The order of entries inside a group does not matter to the
				// loader, which finds each one by name.
				tmpBaseNode.ChildNodes[1].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("Security.StoreUserActionsInDatabase", Security.StoreUserActionsInDatabase), true));
				tmpBaseNode.ChildNodes[1].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("Security.UseAuthentification", Security.UseAuthentification), true));
				tmpBaseNode.ChildNodes[1].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("Security.UseSameTableNumberAfterRestart", Security.UseSameTableNumberAfterRestart), true));

				//WindowsPreferences
				tmpBaseNode.AppendChild(tmpXMLDoc.CreateElement("WindowPreferences"));
				tmpBaseNode.ChildNodes[2].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.X", WindowPreferences.X), true));
				tmpBaseNode.ChildNodes[2].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Y", WindowPreferences.Y), true));
				// Width and Height are read through their getters, so any backing value under 30
				// is saved as 50.
				tmpBaseNode.ChildNodes[2].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Width", WindowPreferences.Width), true));
				tmpBaseNode.ChildNodes[2].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.Height", WindowPreferences.Height), true));
				// The window state is saved as its integer value so the loader can map it back
				// with NumToEnum.
				tmpBaseNode.ChildNodes[2].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("WindowPreferences.FormWindowState", Convert.ToInt32(WindowPreferences.FormWindowState)), true));

				//GeneralSettings
				tmpBaseNode.AppendChild(tmpXMLDoc.CreateElement("General"));
				tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.UseAlarmHorn", GeneralSettings.UseAlarmHorn), true));
				tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.TimeDeviation", GeneralSettings.TimeDeviation), true));
				tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.DataBaseNameAndPath", GeneralSettings.DataBaseNameAndPath), true));
				tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.ShowCPULoad", GeneralSettings.ShowCPULoad), true));
				// The language is saved as the integer value of the Sprache enum.
				tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.Language", Convert.ToInt32(GeneralSettings.SystemLanguage)), true));
                // Both EBBOut flags are always written, but the loader reads EBBOutSupport only
                // when EnableEBBOutSupport is true.
                tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.EnableEBBOutSupport", GeneralSettings.EnableEBBOutSupport), true));
                tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.EBBOutSupport", GeneralSettings.EBBOutSupport), true));
				
				//HMI-Settings
				tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.ModulAnsichtAktiv", GeneralSettings.ModulAnsichtAktiv), true));
				tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.ModulAnsichtBreite", GeneralSettings.ModulAnsichtBreite), true));
				tmpBaseNode.ChildNodes[3].AppendChild(tmpXMLDoc.ImportNode(XML_Helper.XML_Helper_Functions.TreeViewSaver.GenerateXMLElement("General.UseExactTimeStamp", GeneralSettings.UseExactTimeStamp), true));



				// The GarbageFiles element is appended with no children, so the loader's loop over
				// this node finds nothing in a file written here.
				tmpBaseNode.AppendChild(tmpXMLDoc.CreateElement("GarbageFiles"));

				//Save to File
				tmpXMLDoc.AppendChild(tmpBaseNode);
				// No XmlDeclaration node is added, so the root element is the document's first
				// child, which is what LoadDataFromXMLFile checks.
				tmpXMLDoc.Save(StoragePathAndFileName);

				#endregion
				
				#endregion

				return true;
			}
			catch (Exception tmpErr)
			{
				StackTrace tmpST = new StackTrace(true);
				string tmpMethod = 	"Function, " +
													"StoragePathAndFileName: " +
												tmpST.GetFrame(0).GetMethod().ToString() +
												"in File: " +
												tmpST.GetFrame(0).GetFileName() +
												" in Line: " +
													tmpST.GetFrame(0).GetFileLineNumber().ToString();
				
				ErrorLogging.EventLogging.WriteEventLog(tmpMethod + " failed...\n",
																								Assembly.GetExecutingAssembly(),
																								tmpErr, EventLogEntryType.Error);

				// The original exception is kept as the inner exception, and the executing
				// assembly's full name is appended to the message.
				throw new Exception(tmpMethod + " failed...\n" + Assembly.GetExecutingAssembly().FullName.ToString(), tmpErr);
			}
		}



		/// <summary>
		/// Function: LoadDataFromXMLFile
		/// 
		/// Description: loads the settings from the xml-file.
		/// </summary>
		/// <returns></returns>
		public bool LoadDataFromXMLFile()
		{
			#region Load Infos from file
			// If the file is missing, loading is skipped entirely and execution goes to the store
			// call at the end.
			if (File.Exists(StoragePathAndFileName) == true)
			{
				try
				{
					XmlDocument tmpXMLDoc = new XmlDocument();
					// A zero-byte file, such as StoreDataInXMLFile's creation step leaves behind,
					// fails to parse here and goes to the outer catch; a new file is then written
					// from the current values.
					tmpXMLDoc.Load(StoragePathAndFileName);

					// Only the prefix is compared because the root name ends in a save-time
					// timestamp. If the root does not match, nothing is loaded, yet the method
					// still returns true.
					if (tmpXMLDoc.ChildNodes[0].Name.StartsWith("EBS_20_M_Settings_"))
					{
						foreach (XmlNode tmpNode in tmpXMLDoc.ChildNodes[0].ChildNodes)
						{
							// Each group has its own try, so an exception ends only the rest of
							// that group's fields; fields already assigned keep their new values,
							// and the loop moves on.
							try
							{
								#region Load CSV
								// A missing element makes SelectSingleNode return null, so
								// InnerXml throws. Convert.ToBoolean accepts "True" or "False" in
								// any letter case and throws on other text; either failure ends
								// this group at that field.
								if (tmpNode.Name == "CSV")
								{
									//Zu benutzender Trennzeichentyp
									CSV.SeperatorString = System.Convert.ToString(tmpNode.SelectSingleNode("CSV.SeperatorString").InnerXml);
									//Zu benutzender Textqualifier
									CSV.TextSeperator = System.Convert.ToString(tmpNode.SelectSingleNode("CSV.TextSeperator").InnerXml);
									//Datenreduktion einschalten
									CSV.DataReduction = System.Convert.ToBoolean(tmpNode.SelectSingleNode("CSV.DataReduction").InnerXml);
									try
									{
										// Optional: on failure it is logged and set to true, which
										// differs from the field's initial false.
										CSV.UseWindowsTimeFormat = System.Convert.ToBoolean(tmpNode.SelectSingleNode("CSV.UseWindowsTimeFormat").InnerXml);
									}
									catch (Exception tmpErr)
									{
										StackTrace tmpST = new StackTrace(true);
										string tmpMethod = "Function, " +
																							"_XMLDoc.ChildNodes[0].ChildNodes, StoragePathAndFileName: " +
																						StoragePathAndFileName.ToString() + " " +
																						tmpST.GetFrame(0).GetMethod().ToString() +
																						"in File: " +
																						tmpST.GetFrame(0).GetFileName() +
																						" in Line: " +
																							tmpST.GetFrame(0).GetFileLineNumber().ToString();

										ErrorLogging.EventLogging.WriteEventLog(tmpMethod + " failed...\n",
																																																			Assembly.GetExecutingAssembly(),
																																																			tmpErr, EventLogEntryType.Error);

										CSV.UseWindowsTimeFormat = true;
									}

								}
								#endregion

								#region Security-Settings
								if (tmpNode.Name == "Security")
								{
									// All three security values are required and are read in this
									// order, so a failure at the first leaves all three unchanged.
									Security.StoreUserActionsInDatabase = System.Convert.ToBoolean(tmpNode.SelectSingleNode("Security.StoreUserActionsInDatabase").InnerXml);
									//Zugriff muss über Modul freigegeben werden
									Security.UseAuthentification = System.Convert.ToBoolean(tmpNode.SelectSingleNode("Security.UseAuthentification").InnerXml);
									Security.UseSameTableNumberAfterRestart = System.Convert.ToBoolean(tmpNode.SelectSingleNode("Security.UseSameTableNumberAfterRestart").InnerXml);
								}
								#endregion

								#region WindowsPreferences
								else if (tmpNode.Name == "WindowPreferences")
								{
									//Override Standart Form-values with the last used settings
									WindowPreferences.X = System.Convert.ToInt32(tmpNode.SelectSingleNode("WindowPreferences.X").InnerXml);
									WindowPreferences.Y = System.Convert.ToInt32(tmpNode.SelectSingleNode("WindowPreferences.Y").InnerXml);
									// Width and Height go through their setters, so a stored value
									// of 30 or less is ignored and the current size is kept.
									WindowPreferences.Width = System.Convert.ToInt32(tmpNode.SelectSingleNode("WindowPreferences.Width").InnerXml);
									WindowPreferences.Height = System.Convert.ToInt32(tmpNode.SelectSingleNode("WindowPreferences.Height").InnerXml);
									// The integer written by StoreDataInXMLFile is turned back
									// into a FormWindowState here; a non-numeric value throws in
									// Convert.ToInt32 before the mapping.
									WindowPreferences.FormWindowState = NeedfulThings.Conversions.NumToEnum<FormWindowState>
																																									(System.Convert.ToInt32(tmpNode.SelectSingleNode("WindowPreferences.FormWindowState").InnerXml));
								}
								#endregion

								#region GeneralSettings
								else if (tmpNode.Name == "General")
								{
									// UseAlarmHorn and TimeDeviation are required. If either
									// fails, the rest of the General group, including every
									// fallback below, is skipped, and those fields keep their
									// current values.
									GeneralSettings.UseAlarmHorn = System.Convert.ToBoolean(tmpNode.SelectSingleNode("General.UseAlarmHorn").InnerXml);
									GeneralSettings.TimeDeviation = System.Convert.ToInt32(tmpNode.SelectSingleNode("General.TimeDeviation").InnerXml);
									//Datenbank-Pfad
									try
									{
										// On failure the error is logged and the default database
										// path from the field initialiser stays in place.
										GeneralSettings.DataBaseNameAndPath = System.Convert.ToString(tmpNode.SelectSingleNode("General.DataBaseNameAndPath").InnerXml);
									}
									catch (Exception tmpErr)
									{
										StackTrace tmpST = new StackTrace(true);
										string tmpMethod = 	"Function: " + tmpST.GetFrame(0).GetMethod().ToString() +
												" in Line: " + tmpST.GetFrame(0).GetFileLineNumber().ToString();

										ErrorLogging.EventLogging.WriteEventLog(tmpMethod + " failed...\n",
																																									Assembly.GetExecutingAssembly(),
																																									tmpErr, EventLogEntryType.Error);
									}

									#region Neu ab 5.3.4
									//ShowCPULoad
									try
									{
										// Missing or invalid text quietly gives false, with no
										// logging.
										GeneralSettings.ShowCPULoad = System.Convert.ToBoolean(tmpNode.SelectSingleNode("General.ShowCPULoad").InnerXml);
									}
									catch (Exception)
									{
										GeneralSettings.ShowCPULoad = false;
									}

                                    #region EBBOut
                                    //Prüfe ob EBBOut aktiviert werden soll
                                    try
                                    {
                                        GeneralSettings.EnableEBBOutSupport = System.Convert.ToBoolean(tmpNode.SelectSingleNode("General.EnableEBBOutSupport").InnerXml);
                                    }
                                    catch (Exception)
                                    {
                                        GeneralSettings.EnableEBBOutSupport = false;
                                    }

                                    // EBBOutSupport is honoured only when EnableEBBOutSupport is
                                    // true. With the enable flag false and EBBOutSupport true in
                                    // the file, the result is still false.
                                    if (GeneralSettings.EnableEBBOutSupport == true)
                                    {
                                        try
                                        {
                                            GeneralSettings.EBBOutSupport = System.Convert.ToBoolean(tmpNode.SelectSingleNode("General.EBBOutSupport").InnerXml);
                                        }
                                        catch (Exception)
                                        {
                                            GeneralSettings.EBBOutSupport = false;
                                        }
                                    }
                                    else
                                    {
                                        GeneralSettings.EBBOutSupport = false;
                                    }
                                    #endregion

									//Landeseinstellung, wenn nicht deutsch, dann englisch
									try
									{
										// If the entry is missing or not a number, the catch picks
										// the language from the current culture instead.
										int tmpLang = System.Convert.ToInt32(tmpNode.SelectSingleNode("General.Language").InnerXml);
										GeneralSettings.SystemLanguage = NeedfulThings.Conversions.NumToEnum<Sprache>(tmpLang);
									}
									catch (Exception)
									{
										string tmp = System.Globalization.CultureInfo.CurrentCulture.EnglishName.ToString();
										// A culture whose English name is "German (Germany)"
										// contains "German" and selects Sprache.German; any other
										// culture selects PoorEnglish.
										if (tmp.Contains("German"))
											GeneralSettings.SystemLanguage = Sprache.German;
										else
											GeneralSettings.SystemLanguage = Sprache.PoorEnglish;
									}

									#region HMI-Settings
									//ModulAnsicht aktiv
									try
									{
										// These fallbacks (true, 300 and false) match the fields'
										// initial values, so a file lacking the HMI entries leaves
										// the defaults in effect.
										GeneralSettings.ModulAnsichtAktiv = System.Convert.ToBoolean(tmpNode.SelectSingleNode("General.ModulAnsichtAktiv").InnerXml);
									}
									catch (Exception)
									{
										GeneralSettings.ModulAnsichtAktiv = true;
									}

									//ModulAnsichtBreite
									try
									{
										GeneralSettings.ModulAnsichtBreite = System.Convert.ToInt32(tmpNode.SelectSingleNode("General.ModulAnsichtBreite").InnerXml);
									}
									catch (Exception)
									{
										GeneralSettings.ModulAnsichtBreite = 300;
									}

									try
									{
										GeneralSettings.UseExactTimeStamp = System.Convert.ToBoolean(tmpNode.SelectSingleNode("General.UseExactTimeStamp").InnerXml);

									}
									catch (Exception)
									{
										GeneralSettings.UseExactTimeStamp = false;
									}
									#endregion

									#endregion

								}
								#endregion

								else if (tmpNode.Name == "GarbageFiles")
								{
									// SelectNodes with a plain name returns this node's child
									// elements named GarbageFiles, and each child's inner XML is
									// taken as one file name.
									XmlNodeList tmpXL_Files = tmpNode.SelectNodes("GarbageFiles");

                                    foreach (XmlNode tmpChild in tmpXL_Files)
                                    {
										string tmpFile = System.Convert.ToString(tmpChild.InnerXml);

										// ArrayList.Contains compares strings by value, so a name
										// already present, including one from an earlier load, is
										// not added again.
										if (GeneralSettings.GarbageFiles.Contains(tmpFile) == false)
                                            GeneralSettings.GarbageFiles.Add(tmpFile);
                                    }
								}

							}
							catch (Exception tmpErr)
							{
								// A group failure is logged with the file path and the loop
								// continues with the next group.
								StackTrace tmpST = new StackTrace(true);
								string tmpMethod = "Function, " +
																	"_XMLDoc.ChildNodes[0].ChildNodes, StoragePathAndFileName: " +
																StoragePathAndFileName.ToString() + " " +
																tmpST.GetFrame(0).GetMethod().ToString() +
																"in File: " +
																tmpST.GetFrame(0).GetFileName() +
																" in Line: " +
																	tmpST.GetFrame(0).GetFileLineNumber().ToString();

								ErrorLogging.EventLogging.WriteEventLog(tmpMethod + " failed...\n",
																													Assembly.GetExecutingAssembly(),
																													tmpErr, EventLogEntryType.Error);
							}
						}
					}

					// Returns true whenever the file parsed, even if the root name did not match
					// or some groups failed part-way.
					return true;
				}
				catch (Exception tmpErr)
				{
					// Reached when the file cannot be loaded or parsed. After logging, execution
					// falls through to rewrite the file.
					StackTrace tmpST = new StackTrace(true);
					string tmpMethod = "Function, " +
														"StoragePathAndFileName: " +
													StoragePathAndFileName.ToString() + " " +
													tmpST.GetFrame(0).GetMethod().ToString() +
													"in File: " +
													tmpST.GetFrame(0).GetFileName() +
													" in Line: " +
														tmpST.GetFrame(0).GetFileLineNumber().ToString();

					ErrorLogging.EventLogging.WriteEventLog(tmpMethod + " failed...\n",
																																			Assembly.GetExecutingAssembly(),
																																			tmpErr, EventLogEntryType.Error);
				}
			}
			#endregion

			#region Create CVS File
			// Runs when the file is missing or unparsable and writes the current values, defaults
			// or any already loaded, to a new file. Exceptions from the store are not caught here
			// and reach the caller.
			StoreDataInXMLFile();
			// False tells the caller that no settings were read and the file was rewritten from
			// the current values.
			return false;
			#endregion
		}
		#endregion
	}

#endregion

}
