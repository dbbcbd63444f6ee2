/*
 * Rotates or flips an image by round-tripping it through temporary files in the user's personal
 * folder, leaving the caller's image untouched. The temp-name property builds a new stem from the
 * current UTC file time on each read, so RotateImage reads it once and derives all three file
 * names from that stem. RotateImage saves the input, reloads it as a Bitmap, applies RotateFlip to
 * that copy and returns a further in-memory copy. Its finally block deletes the temporary files,
 * and failures are written to the event log with the input image returned instead.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace NeedfulThings
{
    public static class ImageConversions
    {
        #region Properties
        // Temporaer verwendete Bilddateinamen
        private static string TempImageFileNameAndPathWithoutExtension
        {
            // Each read yields a different name, because ToFileTimeUtc counts 100-nanosecond
            // intervals. The value must be read once per operation so that all related files share
            // one stem.
            get { return NeedfulThings.SystemInfo.DirectoryPath.Personal + @"\" + DateTime.UtcNow.ToFileTimeUtc().ToString(); }
        }
        #endregion
        #region Private Methoden
        /// <summary>
        /// Findet den passenden Bilddecoder.
        /// </summary>
        /// <param name="mimeType">Der AnzeigeTyp.</param>
        /// <returns>gibt den passenden Anzeigetype, falls nich gefunden NULL zurueck.</returns>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            // Returns the first installed GDI+ encoder whose MIME type matches exactly, such as
            // "image/png", or null when none does.
            foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
                if (ici.MimeType == mimeType) return ici;
            return null;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Image-Datei im AngleWert drehen.
        /// </summary>
        /// <param name="param_ImageIncoming">eingehendes Image-Object</param>
        /// <param name="RotationAngle">Drehung (bsp. Rotate90FlipNone)</param>
        /// <returns>Image-Object, dass mittels GDI/GDI+ gedreht wurde.</returns>
        public static System.Drawing.Image RotateImage(System.Drawing.Image param_ImageIncoming, RotateFlipType RotationAngle)
        {
            System.Drawing.Image ImageToReturn = param_ImageIncoming;
            try
            {
                string picturePath = TempImageFileNameAndPathWithoutExtension;
                try
                {
                    try
                    {
                        param_ImageIncoming.Save(picturePath + ".png");
                        // Reloading from the saved file gives a separate Bitmap, so RotateFlip
                        // leaves the caller's image unchanged.
                        System.Drawing.Bitmap tempImage = new Bitmap(picturePath + ".png");

                        tempImage.RotateFlip(RotationAngle);

                        tempImage.Save(picturePath + "rot.png");
                        // The rotated pixels are copied into a new image; no GDI bitmap handle
                        // is made that would have to be released.
                        ImageToReturn = new Bitmap(tempImage);
                        ImageToReturn.Save(picturePath + "_.png");
                        // Releases the lock that a file-loaded Bitmap holds on its .png. If an
                        // exception skips this line, the delete below can fail, and that failure
                        // is only logged.
                        tempImage.Dispose();
                    }
                    catch (System.Exception exc)
                    {
                        System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                        string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                        ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                                    System.Reflection.Assembly.GetExecutingAssembly(),
                                                                    exc, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
                finally //Temp Dateien loeschen
                {
                    try
                    {
                        // File.Delete does not throw for a missing file, so the cleanup also works
                        // when an earlier save never happened.
                        System.IO.File.Delete(picturePath + "rot.png");
                        System.IO.File.Delete(picturePath + "_.png");
                        System.IO.File.Delete(picturePath + ".png");
                    }
                    catch (System.Exception exc)
                    {
                        System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                        string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                        ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                                    System.Reflection.Assembly.GetExecutingAssembly(),
                                                                    exc, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.StackTrace StackTrace = new System.Diagnostics.StackTrace(true);
                string LoggingDescriptionString = "Function: " + StackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + StackTrace.GetFrame(0).GetFileLineNumber();
                ErrorLogging.EventLogging.WriteEventLog(LoggingDescriptionString + " failed...\n",
                                                            System.Reflection.Assembly.GetExecutingAssembly(),
                                                            exc, System.Diagnostics.EventLogEntryType.Error);
            }
            // Still the input image unless the copy in the inner try succeeded.
            return ImageToReturn;
        }
        #endregion
    }
}
