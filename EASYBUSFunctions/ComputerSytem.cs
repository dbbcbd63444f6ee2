/*
 * Builds readable version lines for the running program, for any program libraries from a fixed
 * list found in the working directory, and for a helper library in the Windows system32 folder. A
 * second check reports that system library if it is missing or older than a fixed bound. Both
 * methods only read files, keep no state and can be called in any order.
 */
using System;

using System.IO;
using System.Diagnostics;

using NeedfulThings;



namespace EASYBUSFunctions
{
	public static class ComputerSytem
	{
		/// <summary>
		/// Fixed list of library names, checked in this order against the current working
		/// directory.
		/// </summary>
		public static class NeededDLLs
		{
			/// <summary>
			/// Taken from the array length, so adding a name to ProgrammDLLs extends the loop in
			/// GetSystemFileInformation with no other change.
			/// </summary>
			public static short NumberOfProgramDLLFiles
			{
				get
				{
					return (short)ProgrammDLLs.Length;
				}
			}
			public static string[] ProgrammDLLs =					{
						"Display.dll",
						"DragAndDropHelper.dll",
						"EASYBUSFunctions.dll",
						"EASYBUSCommands.dll",
						"EasyBusElemente.dll",
						"EASYBUSModule.dll",
						"XML_Helper.dll"
					};
			
		}

		/// <summary>
		/// The name is passed without an extension, and ".exe" is added. The returned array holds
		/// the program line first, then one line for each library found, then a last line for the
		/// system library, so it always has at least two entries.
		/// </summary>
		public static string[] GetSystemFileInformation(string param_str_FileName)
		{
			string str_FileName = param_str_FileName + ".exe";
			string str_FileNamePath = Directory.GetCurrentDirectory().ToString() + @"\";

			string text_holder = param_str_FileName + "\r\n";

			string[] return_text = new string[1];

			FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(str_FileNamePath + str_FileName);
			return_text[0] = param_str_FileName + "\tVersion: " + fileVersionInfo.ProductMajorPart.ToString() + "." +
																fileVersionInfo.ProductMinorPart.ToString() + "." +
																fileVersionInfo.ProductBuildPart.ToString() + "." +
																fileVersionInfo.ProductPrivatePart.ToString() + "\r\n\r\n";



			// Libraries that are missing are skipped with no message, so the array grows by one
			// only for each file that exists.
			for (short loop = 0; loop < NeededDLLs.NumberOfProgramDLLFiles; loop++)
			{

				if (System.IO.File.Exists(str_FileNamePath + NeededDLLs.ProgrammDLLs[loop]))
				{
					// Growing the array before filling it makes the last index the slot for the
					// new line.
					Array.Resize<string>(ref return_text, return_text.Length + 1);

					FileAttributes attributes = System.IO.File.GetAttributes(str_FileNamePath + NeededDLLs.ProgrammDLLs[loop]);

					fileVersionInfo = FileVersionInfo.GetVersionInfo(str_FileNamePath + NeededDLLs.ProgrammDLLs[loop]);
					return_text[return_text.Length - 1] = fileVersionInfo.OriginalFilename.ToString() + "\tVersion: " + fileVersionInfo.ProductMajorPart.ToString() + "." +
																		fileVersionInfo.ProductMinorPart.ToString() + "." +
																		fileVersionInfo.ProductBuildPart.ToString() + "." +
																		fileVersionInfo.ProductPrivatePart.ToString() + "\r\n";
				}
			}

			// The path switches from the working directory to system32 under SystemRoot for the
			// final entry.
			str_FileNamePath = Environment.GetEnvironmentVariable("SystemRoot") + @"\system32\";
			// This slot is added whether or not the file exists, so the array always ends with
			// either a version line or a "not found" line.
			Array.Resize<string>(ref return_text, return_text.Length + 1);
			if (System.IO.File.Exists(str_FileNamePath + "EASYB32E.dll"))
			{
				fileVersionInfo = FileVersionInfo.GetVersionInfo(str_FileNamePath + "EASYB32E.dll");
				return_text[return_text.Length - 1] = fileVersionInfo.OriginalFilename.ToString() + "\tVersion: " + fileVersionInfo.ProductMajorPart.ToString() + "." +
																	fileVersionInfo.ProductMinorPart.ToString() + "." +
																	fileVersionInfo.ProductBuildPart.ToString() + "." +
																	fileVersionInfo.ProductPrivatePart.ToString() + "\r\n";
			}
			else
			{
				return_text[return_text.Length - 1] = "EASYB32E.dll\tnot found\r\n";
			}

			return return_text;
		}

		public static string[] AreDLLsOutdated()
		{
			// An empty array means no problem was found.
			string[] return_text = new string[0];
			string str_FileNamePath = Environment.GetEnvironmentVariable("SystemRoot") + @"\system32\";

			//Prüfe Dlls 
			if (!System.IO.File.Exists(str_FileNamePath + "EASYB32E.dll"))
			{
				// A missing library returns at once with a single message and skips the version
				// check.
				return new string[] { "EASYB32E.dll not found !" };
			}
			FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(str_FileNamePath + "EASYB32E.dll");
			// The version parts are compared in order against the bound, and a version below the
			// bound is enough to report the library.
			if (new Version(fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart) < new Version(1, 6, 3, 0))
			{
				Array.Resize<string>(ref return_text, return_text.Length + 1);
				return_text[return_text.Length - 1] = fileVersionInfo.OriginalFilename + " Version: " + fileVersionInfo.FileVersion.ToString() + " < 1.6.5.0 !";
			}



			return return_text;
		}

	}
}
