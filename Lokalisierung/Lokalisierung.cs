/*
 * Maps language settings, resource keys, numeric codes and module serial numbers to localized
 * display texts and images for a measuring application, and scales images proportionally.
 * Assigning a different culture object to Sprache sets the UI and formatting culture of the
 * calling thread and replaces the shared ResourceManager in Language. The private GetString pair
 * creates that manager on first use, reads either the thread culture or an explicit one, and
 * retries once with en-GB when the text comes back null or empty. Test and FehlerMeldungen.GetText
 * for an enum value go through that pair, while the other lookups read generated
 * Properties.Resources strings or PNGs embedded in this assembly. Numeric codes are checked with
 * Enum.IsDefined first, so values outside an enumeration end up as an unknown text, a
 * question-mark image or null, and image getters build a new image on each call.
 */
using System;
using System.Collections.Generic;
using System.Text;

//Zum Gebrauch der Resourcen
using System.Globalization;
using System.Resources;
using System.Threading;

using System.Reflection;
using System.IO;
using Lokalisierung.Properties;
using System.Drawing;
using System.Drawing.Drawing2D;

//**************************************************************************
///----------------------------------------------
///<summary>
///Fügt die Lokalisierung in das C#-Projekt ein.
///Zugreifen auf die Textatribute mittels   "Namensraumname(dieses Projekt).Lokalisierung.Klasse_die_die_Texteigenschaft_enthält.Texteigenschaft"
///Für eine zweite Sprache muss im Projektordner eine Resource Zu folgendem namen hinzugefügt und mit dem UICulture eingestellt werden. (Artteil x steht für eine beliebige Architektur aber kann auch weggelassen werden (Bsp. de-DE)):
///   Namen: "Lang_LokResources_("Sprache-Kultur-ISO-Kennung") _x64.resx   
///----------------------------------------------
///</summary>********************************************
namespace Lokalisierung
{
    /// <summary>
    /// Static container whose only shared state is the Language manager; the nested static classes
    /// group images, measurement kinds, units, error codes and status flags, and nested code
    /// touches Language only through the private GetString methods of this class.
    /// </summary>
    public static class Lokalisierung
    {
        /// <summary>
        /// Shared ResourceManager for base name Lokalisierung.Texte in this assembly, null until
        /// the first GetString call or until Sprache is given a culture object other than the
        /// current one. CultureInfo has no == overload, so the Sprache setter compares references,
        /// and an equal culture from another instance still runs its body. The setter changes
        /// CurrentUICulture and CurrentCulture of the calling thread only and then builds a new
        /// manager with the same base name; lookups without an explicit culture read the UI culture
        /// of whichever thread calls them.
        /// </summary>
        private static ResourceManager Language;

        /// <summary>
        /// Ändert bzw. liest die zu verwendende sprache Aus.
        /// </summary>
        public static CultureInfo Sprache
        {
            // Sprache lesen:
            get
            {
                // Aktuelle Kulturinfo aus dem Thread holen
                return Thread.CurrentThread.CurrentUICulture;
            }
            // Sprache schreiben:
            set
            {
                // Prüfen, ob die neue Sprache verschieden ist
                if (Thread.CurrentThread.CurrentUICulture != value)
                {
                    // DIe "Guti"- Sprache für den aktuellen Prozess setzen
                    // Dadurch wird auch die aktuelle Kultur auf die neue Sprache gesetzt
                    Thread.CurrentThread.CurrentUICulture = value;

                    // Da die Culture (Sprache-Kultur-ISO-Kennung) damit geändert wurde, muss auch diese geändert werden um z.B. ae und oe richtig darzustellen.
                    Thread.CurrentThread.CurrentCulture = value;

                    // Die zur neuen Ländereinstelliung passende .resx Datei holen
                    Language = new ResourceManager(string.Format("Lokalisierung.Texte"), Assembly.GetExecutingAssembly());
                }
            }
        }


        /// <summary>
        /// Gibt einen String zurück, dem im Lokalesierungsprogram unter der aktuelle Kultur revorgehoben string zugewiesen wird.
        /// </summary>
        /// <param name="str_Text"> Gibt den StringTabelle-Bezeichner des ausgegebenen Strings an.</param>
        /// <returns></returns>
        static string GetString(string in_str_Text)
        {
            // Lazy creation covers callers that never assigned Sprache, such as Test or
            // FehlerMeldungen.GetText running right after start-up; both GetString overloads and
            // the Sprache setter create the manager with the same base name, so whichever runs
            // first gives the same lookups.
            if (Language == null)
            {
                // string.Format with no placeholders returns its text unchanged, so the base name
                // is exactly Lokalisierung.Texte, and the manager looks for resources of that name
                // in this assembly and in its per-culture satellite assemblies.
                Language = new ResourceManager(string.Format("Lokalisierung.Texte"), Assembly.GetExecutingAssembly());
            }

            // Without a culture argument ResourceManager.GetString uses the calling thread's
            // CurrentUICulture and walks its parent cultures down to the neutral resources, e.g.
            // de-CH, then de, then neutral; it returns null when none of them holds the key.
            string ret_str = Language.GetString(in_str_Text);
            // Null and empty text both count as missing, so an entry left blank in a translated
            // .resx falls back to the en-GB text just like a key that is absent.
            if (ret_str == null || ret_str == "")
            {
                // The fallback is delegated to the two-argument overload with en-GB; that overload
                // does not retry when the culture already is en-GB, so the chain ends after one
                // extra lookup and its result, possibly still null or empty, is returned as it is.
                ret_str = Lokalisierung.GetString(in_str_Text, CultureInfo.GetCultureInfo("en-GB"));
            }

            // The result can still be null when neither the thread culture chain nor en-GB holds
            // the key; callers such as Test hand that null on unchanged.
            return ret_str;
        }

        /// <summary>
        /// Gibt einen String zurück, dem im Lokalesierungsprogram unter der übergebenen Kultur revorgehoben string zugewiesen wird.
        /// </summary>
        /// <param name="str_Text"> Gibt den StringTabelle-Bezeichner des ausgegebenen Strings an.</param>
        /// <param name="in_Culture"> Gibt die zu verwendende Kultur des ausgegebenen Strings an.</param>
        /// <returns></returns>
        static string GetString(string in_str_Text, CultureInfo in_Culture)
        {
            // Same lazy creation as in the one-argument overload; whichever overload runs first
            // builds the shared manager that all later calls reuse.
            if (Language == null)
            {
                Language = new ResourceManager(string.Format("Lokalisierung.Texte"), Assembly.GetExecutingAssembly());
            }

            // Here the culture is passed in, so the thread culture does not matter; the manager
            // still falls back from in_Culture through its parent cultures to the neutral
            // resources before it returns null.
            string ret_str = Language.GetString(in_str_Text, in_Culture);
            // The Equals test ends the recursion: for in_Culture en-GB an empty result is returned
            // as it is, for any other culture, e.g. fr-FR without an entry, the lookup repeats
            // once with en-GB. A null in_Culture makes the manager use the current UI culture, and
            // Equals(null) is false, so a miss then also retries with en-GB.
            if ((ret_str == null || ret_str == "") && !CultureInfo.GetCultureInfo("en-GB").Equals(in_Culture))
            {
                // The inner call receives en-GB, so its own retry condition fails and it returns
                // whatever the en-GB lookup gave; the recursion depth is therefore at most one.
                ret_str = Lokalisierung.GetString(in_str_Text, CultureInfo.GetCultureInfo("en-GB"));
            }

            return ret_str;
        }



        ///<summary>
        ///Funktion zum testen
        ///---------------------------------------
        ///<param name="none">Erwartet keine Parameter</param>
        ///<returns>
        /// -Return="ungleich NULL":       die Lokalisierung steht zur Verfügung
        /// -Return="NULL":                Interner Fehler
        ///</returns>
        ///-------------------------------------------
        public static string Test()
        {
            // Looks up the key Name through the private lookup with its en-GB fallback; a null
            // result means that neither the current UI culture chain nor en-GB holds that key, or
            // that its text is empty in both.
            string Return = Lokalisierung.GetString("Name");
            return Return;
        }



        /// <summary>
        /// Proportionales Skalieren eines Bildes in RGB-565
        /// </summary>
        /// <param name="in_BildZumSkalieren">Bild welches skaliert werden soll</param>
        /// <param name="SkalierteGrösse">Ein Size-Objeckt, dass die Grösse des zu skalierenden Bilde angibt</param>
        /// <returns></returns>
        public static Image BildSkalieren(Image in_BildZumSkalieren, Size SkalierteGrösse)
        {
            // Source width and height are read once; the source image itself is neither changed
            // nor disposed by this method.
            int BildOriginalBreite = in_BildZumSkalieren.Width;
            int BildOriginalHöhe = in_BildZumSkalieren.Height;
            //Bild an die eingegebene Grösse Skalieren -> Proportionales Skalieren
            float PropSkalierungsFaktor = 0;                    //Gibt an, wie das Bild Skaliert wird
            float FaktorZuFrame = 0;
            // Vertical factor; both factors start at 0 and are overwritten right away by the two
            // divisions.
            float FaktorZuFrameMap = 0;

            // Float division keeps the fraction: a 400x300 image scaled into a 200x200 box gives
            // 200 / 400 = 0.5 here and 200 / 300 ≈ 0.667 for the height.
            FaktorZuFrame = (float)SkalierteGrösse.Width / (float)BildOriginalBreite;
            // Target height over original height; an original height of 0 yields an infinite float
            // factor instead of a DivideByZeroException, because this is floating-point division.
            FaktorZuFrameMap = (float)SkalierteGrösse.Height / (float)BildOriginalHöhe;

            // The smaller factor wins so that both sides fit inside the box and the aspect ratio
            // stays: for 0.5 against 0.667 the image becomes 200x150, never 267x200. On equal
            // factors the else branch runs and takes the same value.
            if (FaktorZuFrameMap < FaktorZuFrame)
            {
                // Height is the binding side, e.g. 100x400 into 200x200 gives a width factor of
                // 2.0 and a height factor of 0.5, so the result is 50x200.
                PropSkalierungsFaktor = FaktorZuFrameMap; ;
            }
            else
            {
                // Width is the binding side or both are equal, e.g. 400x100 into 200x200 gives 0.5
                // against 2.0, so the result is 200x50.
                PropSkalierungsFaktor = FaktorZuFrame;
            }

            // The int cast truncates toward zero, so a side can lose a fraction of a pixel: 333 *
            // 0.5 = 166.5 gives 166. A factor above 1 enlarges the image. If a side truncates to
            // 0, e.g. 1000x10 into a 50x50 box gives 50x0, the Bitmap constructor throws an
            // ArgumentException.
            int skalierteBreite = (int)(BildOriginalBreite * PropSkalierungsFaktor);
            // Height uses the same factor as the width, so the ratio of the output matches the
            // source up to this truncation.
            int skalierteHöhe = (int)(BildOriginalHöhe * PropSkalierungsFaktor);


            // Create a new bitmap for output of the final image.
            Bitmap MeinBild = new Bitmap(skalierteBreite, skalierteHöhe);

            // Get the graphics context of the new image.
            Graphics MeingraphicsFürMeinBild = Graphics.FromImage(MeinBild);
            // Bicubic high-quality sampling for the resize; the new Bitmap has the constructor's
            // default 32-bit ARGB format, so the returned image carries an alpha channel.
            MeingraphicsFürMeinBild.InterpolationMode = InterpolationMode.HighQualityBicubic;

            // Draw image to fit in the shape.
            MeingraphicsFürMeinBild.DrawImage(in_BildZumSkalieren, 0, 0, skalierteBreite, skalierteHöhe);
            //Kontext freigeben
            MeingraphicsFürMeinBild.Dispose();

            // The caller owns the returned bitmap and has to dispose it; only the Graphics context
            // created for drawing is released inside this method.
            return MeinBild;
        }

        /// <summary>
        /// Liefert eine von anderen Programmfunktionen genutzte Bilder
        /// </summary>
        public static class Images
        {
            /// <summary>
            /// BenutzerImage
            /// </summary>
            public static Image Benutzer //33x39
            {
                // Getters in Images and its nested classes share one pattern: read an embedded
                // resource named Lokalisierung plus file name from this assembly and decode a new
                // Image on every access. Two reads of the same property therefore give two
                // distinct objects, never the same reference, and each one belongs to the caller.
                get
                {
                    // GetExecutingAssembly is the assembly that contains this code, so the PNGs
                    // have to be embedded in this project and not in the application that calls
                    // the getter.
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                    Stream imageStream;
                    // GetManifestResourceStream returns null rather than throwing for a name that
                    // is not embedded, which is what the following null check relies on; names are
                    // compared exactly, including case.
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Benutzer.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        // Second try with the LEER.png placeholder; if that resource is missing
                        // too, the stream stays null and Image.FromStream throws to the caller.
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    // GDI+ keeps reading from the source stream for as long as the Image lives, so
                    // the stream is left open here; disposing it right after decoding can make
                    // later drawing of the image fail.
                    return Image.FromStream(imageStream);
                   }
            }


            /// <summary>
            /// BenutzerImage
            /// </summary>
            public static Image BenutzerGesperrt //33x39
            {
                // Reads the same BenutzerGesperrt.png as Meldung.BenutzerGesperrt; both getters
                // decode their own copy on each call.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                    Stream imageStream;
                    // The 33x39 noted on the property is an annotation only; nothing here checks
                    // or changes the size of the decoded image.
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.BenutzerGesperrt.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        // Falls back to the LEER.png placeholder, so a missing symbol shows as an
                        // empty image instead of an exception, as long as LEER.png itself is
                        // embedded.
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }


            /// <summary>
            /// ComputerImage
            /// </summary>
            public static Image Computer
            {
                // Decoded at the PNG's own pixel size; the image is not scaled here, BildSkalieren
                // can be applied to the result when a fixed box is needed.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                    Stream imageStream;
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Computer.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }

            /// <summary>
            /// NichtsImage
            /// </summary>
            public static Image Nichts
            {
                // Reads Unsichtbar.png, a resource distinct from the LEER.png that most getters
                // here use as their placeholder.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                    Stream imageStream;
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Unsichtbar.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Unsichtbar.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }

            /// <summary>
            /// Ein zum ausklapen im Treeview geeingnetes Pluszeichen in Swunflossen stil
            /// </summary>
            public static Image PlusModern
            {
                // PlusModern and MinusModern form one pair of expand and collapse glyphs,
                // PlusFürTreeView and MinusFürTreeView another; they come from four separate
                // resources and the caller decides which pair to use.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();

                    Stream imageStream;
                    // PlusZeichen.png and MinusZeichen.png serve this pair, while the TreeView
                    // pair reads PlusZeichenFürTreeView.png and MinusZeichenFürTreeView.png.
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.PlusZeichen.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }

            /// <summary>
            /// Ein zum zusammenklappen im Treeview geeingnetes Minuszeichen in Swunflossen stil
            /// </summary>
            public static Image MinusModern
            {
                // Counterpart to PlusModern; both fall back to the same LEER.png, so if both
                // resources are missing, expanded and collapsed nodes look alike.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();

                    Stream imageStream;
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.MinusZeichen.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }

            /// <summary>
            /// Ein zum ausklapen im Treeview geeingnetes Pluszeichen
            /// </summary>
            public static Image PlusFürTreeView
            {
                // Property and resource name contain ü; GetManifestResourceStream compares names
                // exactly, so the embedded file has to keep this spelling.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                    Stream imageStream;
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.PlusZeichenFürTreeView.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }

            /// <summary>
            /// Ein zum zusammenklappen im Treeview geeingnetes Minuszeichen
            /// </summary>
            public static Image MinusFürTreeView
            {
                // Collapse glyph of the TreeView pair, read and decoded the same way as
                // PlusFürTreeView.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                    Stream imageStream;
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.MinusZeichenFürTreeView.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }

            /// <summary>
            /// Das Logo von "NetLog"
            /// </summary>
            public static Image netLog
            {
                // The name starts in lower case as in the resource netLog.png; the lookup is
                // case-sensitive, so a file embedded as NetLog.png would not be found and the
                // placeholder would be returned.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                    Stream imageStream;
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.netLog.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }

            /// <summary>
            /// Das Logo von "NetIllustrator"
            /// </summary>
            public static Image netIllustrator
            {
                // Second logo getter, lower case like netLog; every access decodes a fresh copy,
                // so assigning the property to several controls creates one image per access.
                get
                {
                    Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                    Stream imageStream;
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.netIllustrator.png");

                    //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                    if (imageStream == null)
                    {
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                    }

                    return Image.FromStream(imageStream);
                }
            }

            /// <summary>
            /// Liefert abhängig von der übergebebenen SerienNummer ein Image mit dem Modul
            /// </summary>
            /// <param name="in_dec_SerienNummer">Die Zu prüfende Seriennummer</param>
            /// <returns>gibt den entsprechenden Image zurück (im Fehlerfall wird ein Frage 
            /// zeichen zurückgegeben)</returns>
            public static Image IconVonModulTyp(decimal in_dec_SerienNummer)
            {
                // Casting decimal to long drops any fractional part, 12345.9 becomes 12345, and
                // throws OverflowException for values outside the long range; this cast lies
                // outside the try, so that exception reaches the caller.
                long i64_SerNr = (long)in_dec_SerienNummer;

                // Keeps only bits 20 to 27, the two hex digits at the 0xFF00000 position: serial
                // 0x2312345 masked gives 0x2300000, the KlimaModul case. All lower bits and all
                // bits above bit 27 are dropped.
                i64_SerNr &= 0xFF00000;                                     //Modultyp aus der Seriennummer herausfiltern

                Assembly CurrAssembly = Assembly.GetExecutingAssembly();

                Stream imageStream;
                // The question-mark image is decoded up front as the result for failures; this
                // load is also outside the try, so a missing Fragezeichen.png throws to the
                // caller.
                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Fragezeichen.png");
                Image ret_img = Image.FromStream(imageStream);

                // Any exception while loading a case image, for example Image.FromStream receiving
                // the null stream of a missing PNG, lands in the catch and the question mark is
                // returned.
                try
                {
                    // The switch compares the masked value, whose lowest 20 bits are always zero,
                    // so every case constant has the form 0xNN00000.
                    switch (i64_SerNr)
                    {
                        // Masked type 0x0000000 also covers every serial below 0x100000, so 0 and
                        // small numbers such as 12345 get the temperature icon.
                        case 0x0000000:
                        case 0x0200000:
                        case 0x1200000:
                        case 0x7700000:
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Temperatur.png");
                            ret_img = Image.FromStream(imageStream);
                            break;

                        // Types 0x20, 0x21, 0x22 and 0x30 in bits 20 to 27 share the
                        // relative-humidity image.
                        case 0x2000000:
                        case 0x2100000:
                        case 0x2200000:
                        case 0x3000000:
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.RelativeLuftfeuchteInProzent.png");
                            ret_img = Image.FromStream(imageStream);
                            break;

                        // Types 0x25 and 0x52 get the combined humidity and temperature image.
                        case 0x2500000:
                        case 0x5200000:
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.FeuchteTemperaturModul.png");
                            ret_img = Image.FromStream(imageStream);
                            break;

                        // Only type 0x23 maps to the climate-module image; the worked serial
                        // 0x2312345 ends here.
                        case 0x2300000:
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.KlimaModul.png");
                            ret_img = Image.FromStream(imageStream);
                            break;

                        // Types 0x37 and 0x38 share the PPM image.
                        case 0x3700000:
                        case 0x3800000:
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.PPM.png");
                            ret_img = Image.FromStream(imageStream);
                            break;

                        // Every masked type not listed, e.g. 0x1000000, lands here, so an unknown
                        // type shows the Normsingal image rather than the question mark unless
                        // loading that resource throws.
                        default:
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Normsingal.png");
                            ret_img = Image.FromStream(imageStream);
                            break;

                    }
                }
                catch
                {
                    // If this reload throws as well, the exception leaves the method from inside
                    // the catch and reaches the caller.
                    imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Fragezeichen.png");
                    ret_img = Image.FromStream(imageStream);
                }
                return ret_img;
            }

            /// <summary>
            /// Für Messmodule
            /// </summary>
            public static class Module
            {
                /// <summary>
                /// SchotModul-Image
                /// </summary>
                public static Image Schaltmodul //84x187
                {
                    // Images for measurement modules; the 84x187 on the property is an annotation
                    // and the decoded image is not resized here.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Schaltmodul.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

            }

            /// <summary>
            /// Für die Beschreibung von Programmen
            /// </summary>
            public static class Beschreibung
            {
                /// <summary>
                /// Beim PlugIn "EM-Bus Verbindung"
                /// </summary>
                public static Image PlugIn
                {
                    // Illustrations for program descriptions; this getter follows the embedded-PNG
                    // pattern with the LEER.png fallback.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.PlugIn.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// Image des Verbindungseinstellungen
                /// </summary>
                public static Image Verbindung
                {
                    // Connection settings picture read from Verbindung.png, LEER.png when that
                    // resource is absent.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Verbindung.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// Image eines stilisiertes USB-Steckes
                /// </summary>
                public static Image Schnittstelle
                {
                    // The resource name contains a hyphen, USB-Schnittstelle.png, while the
                    // property is called Schnittstelle; renaming the file requires the string here
                    // to change with it.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.USB-Schnittstelle.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// Image für Fehler bzw. Warnungen
                /// </summary>
                public static Image Fehler
                {
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");


                        return Image.FromStream(imageStream);
                    }
                }
            }

            /// <summary>
            /// Für Buttons bei "normalen" Einstellungen
            /// </summary>
            public static class Bedienung
            {
                /// <summary>
                /// ModulSucheStarten
                /// </summary>
                public static Image ModulSucheStarten
                {
                    // Button images for ordinary settings, with nested Zoom, Diagramm and
                    // Aufzeichung groups; the module-search start image is read from
                    // ModuleSuchen.png.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.ModuleSuchen.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// ModulSucheAbbrechen
                /// </summary>
                public static Image ModulSucheAbbrechen
                {
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// Für Zoom-Buttons
                /// </summary>
                public static class Zoom
                {
                    /// <summary>
                    /// Lupe
                    /// </summary>
                    public static Image Lupe
                    {
                        // Magnifier family for zoom buttons: Lupe, Lupe+, Lupe-, LupeBereich and
                        // Lupe1Zu1, each read from its own embedded PNG with LEER.png as fallback.
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Lupe.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                    /// <summary>
                    /// LupeVergrössern
                    /// </summary>
                    public static Image LupeVergrössern
                    {
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            // The lookup string contains a literal plus sign, Lupe+.png; it has to
                            // equal the manifest resource name exactly, as does the minus variant.
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Lupe+.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                    /// <summary>
                    /// LupeVerkleinern
                    /// </summary>
                    public static Image LupeVerkleinern
                    {
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            // Zoom-out image Lupe-.png, the counterpart of LupeVergrössern.
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Lupe-.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                    /// <summary>
                    /// LupeBereichAnpassen
                    /// </summary>
                    public static Image LupeBereichAnpassen
                    {
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            // Property name LupeBereichAnpassen and resource name LupeBereich.png
                            // differ; the string here alone decides which file is read.
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LupeBereich.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                    /// <summary>
                    /// Lupe1Zu1
                    /// </summary>
                    public static Image Lupe1Zu1
                    {
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            // Image for a one-to-one zoom button, read from Lupe1Zu1.png.
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Lupe1Zu1.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }


                }

                /// <summary>
                /// Für Diagram-Buttons
                /// </summary>
                public static class Diagramm
                {
                    /// <summary>
                    /// Ein Button-Image für die Anzeige eines Bericht des Diagramms.
                    /// </summary>
                    public static Image Bericht
                    {
                        // Toolbar images for the chart view; each getter in this group follows the
                        // embedded-PNG pattern with LEER.png as fallback.
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Bericht.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                    /// <summary>
                    /// Ein Button-Image für das Anzeigen der Diagramm-Ledgende.
                    /// </summary>
                    public static Image Legende
                    {
                        // Legend toggle image from Legende.png.
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Legende.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                    /// <summary>
                    /// Ein Button-Image für die Anzeige von Messpunkten.
                    /// </summary>
                    public static Image MessPunkte
                    {
                        // Measurement-point toggle image from MessPunkte.png.
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.MessPunkte.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                    /// <summary>
                    /// Ein Button-Image für die Anzeige der Kurven im Diagramm.
                    /// </summary>
                    public static Image KurvenAuswahl
                    {
                        // Curve selection image from KurvenAuswahl.png.
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.KurvenAuswahl.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }
                }

                /// <summary>
                /// Für die Steurung aufzeichnung
                /// </summary>
                public static class Aufzeichung
                {
                    /// <summary>
                    /// Ein Button-Image für den Start einer Aufzeichnung
                    /// </summary>
                    public static Image Starten
                    {
                        // Reads Aufzeichnen.png, the same resource as Meldung.AufzeichnungLäuft,
                        // so the start button and the running-recording icon show the same
                        // picture.
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Aufzeichnen.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                    /// <summary>
                    /// Ein Button-Image für den Stopp einer Aufzeichnung
                    /// </summary>
                    public static Image Stoppen
                    {
                        // Stop image from Stopp.png, paired with Starten.
                        get
                        {
                            Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                            Stream imageStream;
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Stopp.png");

                            //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                            if (imageStream == null)
                            {
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                            }

                            return Image.FromStream(imageStream);
                        }
                    }

                }

            }

            /// <summary>
            /// Auf Zustandsmeldungen hin ändernde Images
            /// </summary>
            public static class Meldung
            {


                /// <summary>
                /// Ein Aufzeichnungsicon für eine bereits erfolgte Aufzeichnung
                /// </summary>
                public static Image AufzeichnungGewählt //NotizblockImage
                {
                    // Uses OK.png, the same resource as the OK getter, so a finished recording and
                    // an OK message show the same tick.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.OK.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// Ein Aufzeichnungsicon für einen laufendene Aufzeichnung
                /// </summary>
                public static Image AufzeichnungLäuft //NotizblockImage
                {
                    // Running-recording icon from Aufzeichnen.png, shared with
                    // Bedienung.Aufzeichung.Starten.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Aufzeichnen.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// Ein Abhackzeichen für OK-Meldungen
                /// </summary>
                public static Image OK //NotizblockImage
                {
                    // Tick image from OK.png, shared with AufzeichnungGewählt.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.OK.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// Ein Warn-Image für Warnungen (da das hinterliegende Image eine Bitmap ist sind die Farben fest eingestellt)
                /// </summary>
                public static Image Warnung
                {
                    // Built from a system icon rather than an embedded PNG, so its look follows
                    // the icon set of the Windows installation it runs on.
                    get
                    {
                        Bitmap MeinBitmap;
                        // ToBitmap renders the icon into a new bitmap on every call, so each read
                        // of the property yields a separate object.
                        MeinBitmap = SystemIcons.Exclamation.ToBitmap();
                        Color MeineFarbe;
                        // Pixel (1,1) is taken as the background colour; GetPixel needs the bitmap
                        // to be at least 2x2, otherwise it throws ArgumentOutOfRangeException.
                        MeineFarbe = MeinBitmap.GetPixel(1, 1);
                        // MakeTransparent clears every pixel of exactly that colour across the
                        // whole bitmap, not only the connected border, so pixels inside the symbol
                        // with the same colour turn transparent too.
                        MeinBitmap.MakeTransparent(MeineFarbe);

                        // The caller owns the returned bitmap and is responsible for disposing it.
                        return MeinBitmap;
                    }
                }

                /// <summary>
                /// Ein Fehler-Image für Fehler (da das hinterliegende Image eine Bitmap ist sind die Farben fest eingestellt)
                /// </summary>
                public static Image Fehler
                {
                    // Same sampling and transparency steps as Warnung, but from
                    // SystemIcons.Warning where Warnung uses SystemIcons.Exclamation.
                    get
                    {

                        //**********Bitmap erstellen 
                        Bitmap MeinBitmap;
                        MeinBitmap = SystemIcons.Warning.ToBitmap();
                        Color MeineFarbe;
                        // Background colour again comes from pixel (1,1) and requires a bitmap of
                        // at least 2x2.
                        MeineFarbe = MeinBitmap.GetPixel(1, 1);
                        MeinBitmap.MakeTransparent(MeineFarbe);

                        return MeinBitmap;
                    }
                }

                /// <summary>
                /// Ein Kritisch-Image für kritische Fehler (da das hinterliegende Image eine Bitmap ist sind die Farben fest eingestellt)
                /// </summary>
                public static Image Kritisch
                {
                    // Critical-error image from SystemIcons.Error, processed with the same
                    // background-to-transparent step.
                    get
                    {

                        //**********Bitmap erstellen 
                        Bitmap MeinBitmap;
                        MeinBitmap = SystemIcons.Error.ToBitmap();
                        Color MeineFarbe;
                        MeineFarbe = MeinBitmap.GetPixel(1, 1);
                        MeinBitmap.MakeTransparent(MeineFarbe);

                        return MeinBitmap;
                    }
                }

                /// <summary>
                /// Ein Verboten-Image für das Erkennen von nich allowed Zuständen (da das hinterliegende Image eine Bitmap ist sind die Farben fest eingestellt)
                /// </summary>
                public static Image Verboten
                {
                    // Forbidden-state image from SystemIcons.Hand, processed with the same
                    // background-to-transparent step.
                    get
                    {
                        //**********Bitmap erstellen 
                        Bitmap MeinBitmap;
                        MeinBitmap = SystemIcons.Hand.ToBitmap();
                        Color MeineFarbe;
                        MeineFarbe = MeinBitmap.GetPixel(1, 1);
                        MeinBitmap.MakeTransparent(MeineFarbe);

                        return MeinBitmap;
                    }
                }

                /// <summary>
                /// Ein Einstellungen-Image für das Erkennen von "Bitte Einstellung vornehmen"-Meldungen
                /// </summary>
                public static Image EinstellungenVornehmen
                {
                    // Read from the embedded Einstellungen.png, unlike the four SystemIcons-based
                    // message images before it.
                    get
                    {


                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();

                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Einstellungen.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

                /// <summary>
                /// Ein "Gesperrter Benutzer">Image für das Erkennen von fehlendne Rechten
                /// </summary>
                public static Image BenutzerGesperrt
                {
                    // Second getter for BenutzerGesperrt.png; Images.BenutzerGesperrt reads the
                    // same resource, so both yield the same picture as separate objects.
                    get
                    {
                        Assembly CurrAssembly = Assembly.GetExecutingAssembly();


                        Stream imageStream;
                        imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.BenutzerGesperrt.png");

                        //Falls der Image mit den übergebebenen Infos nich an Ort uns stelle ist wird ein unsichtbares Image erstellt
                        if (imageStream == null)
                        {
                            imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.LEER.png");
                        }

                        return Image.FromStream(imageStream);
                    }
                }

            }



        }
        

        /// <summary>
        /// Enumeratoren, Image, und string-Getter für Messarten
        /// </summary>
        public static class Messarten
        {
            /// <summary>
            /// Gibt ein zur Messart passendes Image zurück, wobei bei unbekanntem enum ein unknown-Image zurückgegeben wird (entspräche enum=0)
            /// </summary>
            /// <param name="in_Messart"></param>
            /// <returns></returns>
            public static Image Icon(Lokalisierung.Messarten._enum in_Messart)
            {
                //gibt bei unbekannten zahlen unknown zurück
                Lokalisierung.Messarten._enum Messart = Lokalisierung.Messarten._enum.Unbekannt;
                // IsDefined reduces values outside the enumeration, e.g. (_enum)500, to Unbekannt
                // for the fallback switch; the resource name is still built from the caller's
                // value, so 500 first tries Lokalisierung.500.png and, without it, ends in the
                // question mark.
                if (Enum.IsDefined(typeof(Lokalisierung.Messarten._enum), in_Messart))
                {
                    Messart = in_Messart;
                }

                // Declared outside the try but assigned inside; any failure in the body, including
                // Image.FromStream on a null stream, becomes a null return in the catch.
                Assembly CurrAssembly;
                try
                {
                    CurrAssembly = Assembly.GetExecutingAssembly();

                    Stream imageStream;
                    // First choice is a PNG named after the member, e.g. Lokalisierung.pHWert.png
                    // for pHWert; embedding such a file changes the image for that kind without
                    // touching the grouping switch.
                    imageStream = CurrAssembly.GetManifestResourceStream(string.Format("Lokalisierung.{0}.png", in_Messart));

                    // The grouping switch runs only when no member-named PNG exists.
                    if (imageStream == null)
                    {
                        // Members not listed, e.g. pHWert, Frequenz or Unbekannt, reach the
                        // default and get the question mark.
                        switch (Messart)
                        {
                            // DifferenzTemperatur borrows the temperature image when no
                            // DifferenzTemperatur.png is embedded.
                            case Messarten._enum.Temperatur:
                            case Messarten._enum.DifferenzTemperatur:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Temperatur.png");
                                break;

                            // All humidity-derived kinds, from absolute content to dew point and
                            // wet-bulb temperature, share the relative-humidity image.
                            case Messarten._enum.RelativeLuftfeuchtigkeit:
                            case Messarten._enum.FeuchteGehaltDerLuft:
                            case Messarten._enum.Enthalpie:
                            case Messarten._enum.TaupunktTemperatur:
                            case Messarten._enum.TaupunktAbstand:
                            case Messarten._enum.FeuchtkugelTemperatur:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.RelativeLuftfeuchteInProzent.png");
                                break;
                            // Material moisture reads MaterialFeuchte.png.
                            case Messarten._enum.MaterialFeuchte:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.MaterialFeuchte.png");
                                break;
                            // Wassergehalt borrows the absolute-humidity image when it has no PNG
                            // of its own.
                            case Messarten._enum.AbsoluteFeuchte:
                            case Messarten._enum.Wassergehalt:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.AbsoluteFeuchte.png");
                                break;

                            // Distance reads Abstand.png.
                            case Messarten._enum.Abstand:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Abstand.png");
                                break;
                            // Höhe borrows the fill-level image when no Höhe.png is embedded.
                            case Messarten._enum.Höhe:
                            case Messarten._enum.Füllstand:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Füllstand.png");
                                break;

                            case Messarten._enum.Zeit:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Zeit.png");
                                break;
                            // Current and voltage share the norm-signal image; Widerstand is not
                            // listed and gets the question mark unless a Widerstand.png is
                            // embedded.
                            case Messarten._enum.Strom:
                            case Messarten._enum.Spannung:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Normsignal.png");

                                break;


                            // All eleven pressure kinds, including the minimum, maximum and mean
                            // variants, share Druck.png when they have no image of their own.
                            case Messarten._enum.RelativDruck:
                            case Messarten._enum.AbsolutDruck:
                            case Messarten._enum.DifferenzDruck:
                            case Messarten._enum.MaximalDruckAbsolut:
                            case Messarten._enum.MaximalDruckDifferenz:
                            case Messarten._enum.MaximalDruckRelativ:
                            case Messarten._enum.MinamalDruckDifferenz:
                            case Messarten._enum.MinimalDruckAbsolut:
                            case Messarten._enum.MinimalDruckRelativ:
                            case Messarten._enum.MittelwertDruckAbsolut:
                            case Messarten._enum.MittelwertDruckRelativ:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Druck.png");
                                break;
                            // Rotational speed and flow share one image resource.
                            case Messarten._enum.Drehzahl:
                            case Messarten._enum.Strömung:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Drezahl.png");
                                break;
                            // Speed reads Geschwindigkeit.png.
                            case Messarten._enum.Geschwindigkeit:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Geschwindigkeit.png");
                                break;
                            // Wind direction reads Windrichtung.png.
                            case Messarten._enum.Windrichtung:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Windrichtung.png");
                                break;
                            // Also reached by Unbekannt, so undefined inputs end here with the
                            // question mark.
                            default:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Fragezeichen.png");
                                break;
                        }
                    }

                    // If the chosen group resource is missing too, the stream is null here,
                    // Image.FromStream throws and the catch returns null, so callers can receive
                    // null rather than the question mark.
                    return Image.FromStream(imageStream);

                }
                catch
                { return null; }

            }

            /// <summary>
            /// Returns the localized name of a measurement kind from the generated
            /// Properties.Resources strings; unlike the private GetString of the outer class, there
            /// is no en-GB retry in this path.
            /// </summary>
            static public string GetString(Lokalisierung.Messarten._enum in_enum)
            {
                // Default text for values that fail IsDefined, e.g. (_enum)5 or (_enum)999.
                string retString = Properties.Resources.Messart_Unbekannt;
                // The check keeps casts of undefined numbers out of the switch, so they return the
                // Unbekannt text without reaching any case.
                if (Enum.IsDefined(typeof(Lokalisierung.Messarten._enum), in_enum))
                {
                    // Every defined member except Unbekannt has its own case, so the switch maps
                    // one member to one resource string of the same name with the prefix Messart_.
                    switch ((Lokalisierung.Messarten._enum)in_enum)
                    {
                        case Lokalisierung.Messarten._enum.AbsolutDruck: { retString = Properties.Resources.Messart_AbsolutDruck; break; }
                        case Lokalisierung.Messarten._enum.AbsoluteFeuchte: { retString = Properties.Resources.Messart_AbsoluteFeuchte; break; }
                        case Lokalisierung.Messarten._enum.Abstand: { retString = Properties.Resources.Messart_Abstand; break; }
                        case Lokalisierung.Messarten._enum.CO2KonzentrationGasförmig: { retString = Properties.Resources.Messart_CO2KonzentrationGasförmig; break; }
                        case Lokalisierung.Messarten._enum.COKonzentrationGasförmig: { retString = Properties.Resources.Messart_COKonzentrationGasförmig; break; }
                        case Lokalisierung.Messarten._enum.DifferenzDruck: { retString = Properties.Resources.Messart_DifferenzDruck; break; }
                        case Lokalisierung.Messarten._enum.DifferenzTemperatur: { retString = Properties.Resources.Messart_DifferenzTemperatur; break; }
                        case Lokalisierung.Messarten._enum.Drehzahl: { retString = Properties.Resources.Messart_Drehzahl; break; }
                        case Lokalisierung.Messarten._enum.Enthalpie: { retString = Properties.Resources.Messart_Enthalpie; break; }
                        case Lokalisierung.Messarten._enum.FeuchteGehaltDerLuft: { retString = Properties.Resources.Messart_FeuchteGehaltDerLuft; break; }
                        case Lokalisierung.Messarten._enum.FiltratTrockenRückstand: { retString = Properties.Resources.Messart_FiltratTrockenRückstand; break; }
                        case Lokalisierung.Messarten._enum.FlüssigkeitsLeitfähigkeit: { retString = Properties.Resources.Messart_FlüssigkeitsLeitfähigkeit; break; }
                        case Lokalisierung.Messarten._enum.FlüssigkeitsLeitwert: { retString = Properties.Resources.Messart_FlüssigkeitsLeitwert; break; }
                        case Lokalisierung.Messarten._enum.FlüssigkeitsWiderstand: { retString = Properties.Resources.Messart_FlüssigkeitsWiderstand; break; }
                        case Lokalisierung.Messarten._enum.FeuchtkugelTemperatur: { retString = Properties.Resources.Messart_FeuchtkugelTemperatur; break; }
                        case Lokalisierung.Messarten._enum.Frequenz: { retString = Properties.Resources.Messart_Frequenz; break; }
                        case Lokalisierung.Messarten._enum.Füllstand: { retString = Properties.Resources.Messart_Füllstand; break; }
                        case Lokalisierung.Messarten._enum.Geschwindigkeit: { retString = Properties.Resources.Messart_Geschwindigkeit; break; }
                        case Lokalisierung.Messarten._enum.Höhe: { retString = Properties.Resources.Messart_Höhe; break; }
                        case Lokalisierung.Messarten._enum.Impulse: { retString = Properties.Resources.Messart_Impulse; break; }
                        case Lokalisierung.Messarten._enum.Kohlenoxyhämoglobin: { retString = Properties.Resources.Messart_Kohlenoxyhämoglobin; break; }
                        case Lokalisierung.Messarten._enum.Leitfähigkeit: { retString = Properties.Resources.Messart_Leitfähigkeit; break; }
                        case Lokalisierung.Messarten._enum.Leitwert: { retString = Properties.Resources.Messart_Leitwert; break; }
                        case Lokalisierung.Messarten._enum.MaterialFeuchte: { retString = Properties.Resources.Messart_MaterialFeuchte; break; }
                        case Lokalisierung.Messarten._enum.MaximalDruckAbsolut: { retString = Properties.Resources.Messart_MaximalDruckAbsolut; break; }
                        case Lokalisierung.Messarten._enum.MaximalDruckDifferenz: { retString = Properties.Resources.Messart_MaximalDruckDifferenz; break; }
                        case Lokalisierung.Messarten._enum.MaximalDruckRelativ: { retString = Properties.Resources.Messart_MaximalDruckRelativ; break; }
                        case Lokalisierung.Messarten._enum.MinamalDruckDifferenz: { retString = Properties.Resources.Messart_MinamalDruckDifferenz; break; }
                        case Lokalisierung.Messarten._enum.MinimalDruckAbsolut: { retString = Properties.Resources.Messart_MinimalDruckAbsolut; break; }
                        case Lokalisierung.Messarten._enum.MinimalDruckRelativ: { retString = Properties.Resources.Messart_MinimalDruckRelativ; break; }
                        case Lokalisierung.Messarten._enum.MittelwertDruckAbsolut: { retString = Properties.Resources.Messart_MittelwertDruckAbsolut; break; }
                        case Lokalisierung.Messarten._enum.MittelwertDruckRelativ: { retString = Properties.Resources.Messart_MittelwertDruckRelativ; break; }
                        case Lokalisierung.Messarten._enum.pHWert: { retString = Properties.Resources.Messart_pHWert; break; }
                        case Lokalisierung.Messarten._enum.RedoxPotential: { retString = Properties.Resources.Messart_RedoxPotential; break; }
                        case Lokalisierung.Messarten._enum.RedoxPotentialWasserstoffelektrode: { retString = Properties.Resources.Messart_RedoxPotentialWasserstoffelektrode; break; }
                        case Lokalisierung.Messarten._enum.RelativDruck: { retString = Properties.Resources.Messart_RelativDruck; break; }
                        case Lokalisierung.Messarten._enum.RelativeLuftfeuchtigkeit: { retString = Properties.Resources.Messart_RelativeLuftfeuchtigkeit; break; }
                        case Lokalisierung.Messarten._enum.rHWert: { retString = Properties.Resources.Messart_rHWert; break; }
                        case Lokalisierung.Messarten._enum.Salinität: { retString = Properties.Resources.Messart_Salinität; break; }
                        case Lokalisierung.Messarten._enum.SauerstoffKonzentrationGasförmig: { retString = Properties.Resources.Messart_SauerstoffKonzentrationGasförmig; break; }
                        case Lokalisierung.Messarten._enum.SauerstoffKonzentrationGelöst: { retString = Properties.Resources.Messart_SauerstoffKonzentrationGelöst; break; }
                        case Lokalisierung.Messarten._enum.SauerstoffPartialdruckGasförmig: { retString = Properties.Resources.Messart_SauerstoffPartialdruckGasförmig; break; }
                        case Lokalisierung.Messarten._enum.SauerstoffPartialdruckGelöst: { retString = Properties.Resources.Messart_SauerstoffPartialdruckGelöst; break; }
                        case Lokalisierung.Messarten._enum.SauerstoffSättigungGelöst: { retString = Properties.Resources.Messart_SauerstoffSättigungGelöst; break; }
                        case Lokalisierung.Messarten._enum.SchnittstellenBetrieb: { retString = Properties.Resources.Messart_SchnittstellenBetrieb; break; }
                        case Lokalisierung.Messarten._enum.Spannung: { retString = Properties.Resources.Messart_Spannung; break; }
                        case Lokalisierung.Messarten._enum.SpezifischerFlüssigkeitsWiderstand: { retString = Properties.Resources.Messart_SpezifischerFlüssigkeitsWiderstand; break; }
                        case Lokalisierung.Messarten._enum.Strom: { retString = Properties.Resources.Messart_Strom; break; }
                        case Lokalisierung.Messarten._enum.Strömung: { retString = Properties.Resources.Messart_Strömung; break; }
                        case Lokalisierung.Messarten._enum.TaupunktAbstand: { retString = Properties.Resources.Messart_TaupunktAbstand; break; }
                        case Lokalisierung.Messarten._enum.TaupunktTemperatur: { retString = Properties.Resources.Messart_TaupunktTemperatur; break; }
                        case Lokalisierung.Messarten._enum.Temperatur: { retString = Properties.Resources.Messart_Temperatur; break; }
                        case Lokalisierung.Messarten._enum.Wassergehalt: { retString = Properties.Resources.Messart_Wassergehalt; break; }
                        case Lokalisierung.Messarten._enum.Widerstand: { retString = Properties.Resources.Messart_Widerstand; break; }
                        case Lokalisierung.Messarten._enum.Windrichtung: { retString = Properties.Resources.Messart_Windrichtung; break; }
                        case Lokalisierung.Messarten._enum.Zähler: { retString = Properties.Resources.Messart_Zähler; break; }
                        case (Lokalisierung.Messarten._enum.Zeit): { retString = Properties.Resources.Messart_Zeit; break; }

                        // Reached only by Unbekannt, since every other defined member has a case
                        // and undefined values never enter the switch.
                        default: { retString = Properties.Resources.Messart_Unbekannt; break; }
                    }

                }

                // Holds either the matched text or the Unbekannt text; the method never returns a
                // value of its own making beyond these resource strings.
                return retString;
            }

            /// <summary>
            /// HasValue is tested first because Enum.IsDefined throws ArgumentNullException for
            /// null; with a value, the nullable boxes to a plain long, matching the enum's base
            /// type, so IsDefined accepts it. Example: 13 gives the TaupunktTemperatur text, 3 or
            /// null the Unbekannt text.
            /// </summary>
            static public string GetString(long? in_i64_MessartenCode)
            {
                string retString = Properties.Resources.Messart_Unbekannt;
                if (in_i64_MessartenCode.HasValue && Enum.IsDefined(typeof(Lokalisierung.Messarten._enum), in_i64_MessartenCode))
                {
                    // The cast cannot produce an undefined member here, because IsDefined has
                    // already accepted the code.
                    Lokalisierung.Messarten._enum enumMessart = (Lokalisierung.Messarten._enum)in_i64_MessartenCode;

                    // Delegates to the enum overload, which checks IsDefined once more and does
                    // the switch.
                    return Lokalisierung.Messarten.GetString(enumMessart);
                }
                // Reached for null and for codes outside the enumeration, e.g. 222 or 999.
                return retString;
            }

            // Messarten im Klartext
            static public string Unbekannt { get { return Properties.Resources.Messart_Unbekannt; } }
            /// <summary>
            /// These getters each forward to one generated resource string without any validation
            /// or fallback, so the text follows the culture Properties.Resources resolves at the
            /// moment of the call; after Sprache changes the thread culture, the next read returns
            /// the new language unless the Culture of Properties.Resources is set explicitly.
            /// </summary>
            static public string Temperatur { get { return Properties.Resources.Messart_Temperatur; } }
            static public string DifferenzTemperatur { get { return Properties.Resources.Messart_DifferenzTemperatur; } }
            static public string RelativeLuftfeuchtigkeit { get { return Properties.Resources.Messart_RelativeLuftfeuchtigkeit; } }
            static public string FeuchteGehaltDerLuft { get { return Properties.Resources.Messart_FeuchteGehaltDerLuft; } }
            static public string Enthalpie { get { return Properties.Resources.Messart_Enthalpie; } }
            static public string TaupunktTemperatur { get { return Properties.Resources.Messart_TaupunktTemperatur; } }
            static public string TaupunktAbstand { get { return Properties.Resources.Messart_TaupunktAbstand; } }
            static public string FeuchtkugelTemperatur { get { return Properties.Resources.Messart_FeuchtkugelTemperatur; } }
            static public string MaterialFeuchte { get { return Properties.Resources.Messart_MaterialFeuchte; } }
            static public string AbsoluteFeuchte { get { return Properties.Resources.Messart_AbsoluteFeuchte; } }
            static public string Wassergehalt { get { return Properties.Resources.Messart_Wassergehalt; } }
            static public string AbsolutDruck { get { return Properties.Resources.Messart_AbsolutDruck; } }
            static public string RelativDruck { get { return Properties.Resources.Messart_RelativDruck; } }
            static public string MinimalDruckAbsolut { get { return Properties.Resources.Messart_MinimalDruckAbsolut; } }
            static public string MaximalDruckAbsolut { get { return Properties.Resources.Messart_MaximalDruckAbsolut; } }
            static public string MinimalDruckRelativ { get { return Properties.Resources.Messart_MinimalDruckRelativ; } }
            static public string MaximalDruckRelativ { get { return Properties.Resources.Messart_MaximalDruckRelativ; } }
            static public string DifferenzDruck { get { return Properties.Resources.Messart_DifferenzDruck; } }
            static public string MinamalDruckDifferenz { get { return Properties.Resources.Messart_MinamalDruckDifferenz; } }
            static public string MaximalDruckDifferenz { get { return Properties.Resources.Messart_MaximalDruckDifferenz; } }
            static public string FlüssigkeitsLeitfähigkeit { get { return Properties.Resources.Messart_FlüssigkeitsLeitfähigkeit; } }
            static public string FlüssigkeitsWiderstand { get { return Properties.Resources.Messart_FlüssigkeitsWiderstand; } }
            static public string Salinität { get { return Properties.Resources.Messart_Salinität; } }
            static public string FiltratTrockenRückstand { get { return Properties.Resources.Messart_FiltratTrockenRückstand; } }
            static public string FlüssigkeitsLeitwert { get { return Properties.Resources.Messart_FlüssigkeitsLeitwert; } }
            static public string SpezifischerFlüssigkeitsWiderstand { get { return Properties.Resources.Messart_SpezifischerFlüssigkeitsWiderstand; } }
            static public string pHWert { get { return Properties.Resources.Messart_pHWert; } }
            static public string RedoxPotential { get { return Properties.Resources.Messart_RedoxPotential; } }
            static public string RedoxPotentialWasserstoffelektrode { get { return Properties.Resources.Messart_RedoxPotentialWasserstoffelektrode; } }
            static public string rHWert { get { return Properties.Resources.Messart_rHWert; } }
            static public string SauerstoffPartialdruckGelöst { get { return Properties.Resources.Messart_SauerstoffPartialdruckGelöst; } }
            static public string SauerstoffKonzentrationGelöst { get { return Properties.Resources.Messart_SauerstoffKonzentrationGelöst; } }
            static public string SauerstoffSättigungGelöst { get { return Properties.Resources.Messart_SauerstoffSättigungGelöst; } }
            static public string SauerstoffPartialdruckGasförmig { get { return Properties.Resources.Messart_SauerstoffPartialdruckGasförmig; } }
            static public string SauerstoffKonzentrationGasförmig { get { return Properties.Resources.Messart_SauerstoffKonzentrationGasförmig; } }
            static public string COKonzentrationGasförmig { get { return Properties.Resources.Messart_COKonzentrationGasförmig; } }
            static public string CO2KonzentrationGasförmig { get { return Properties.Resources.Messart_CO2KonzentrationGasförmig; } }
            static public string Abstand { get { return Properties.Resources.Messart_Abstand; } }
            static public string Höhe { get { return Properties.Resources.Messart_Höhe; } }
            static public string Füllstand { get { return Properties.Resources.Messart_Füllstand; } }
            static public string Frequenz { get { return Properties.Resources.Messart_Frequenz; } }
            static public string Drehzahl { get { return Properties.Resources.Messart_Drehzahl; } }
            static public string Zähler { get { return Properties.Resources.Messart_Zähler; } }
            static public string Impulse { get { return Properties.Resources.Messart_Impulse; } }
            static public string MittelwertDruckAbsolut { get { return Properties.Resources.Messart_MittelwertDruckAbsolut; } }
            static public string MittelwertDruckRelativ { get { return Properties.Resources.Messart_MittelwertDruckRelativ; } }
            static public string Geschwindigkeit { get { return Properties.Resources.Messart_Geschwindigkeit; } }
            static public string Strömung { get { return Properties.Resources.Messart_Strömung; } }
            static public string Strom { get { return Properties.Resources.Messart_Strom; } }
            static public string Spannung { get { return Properties.Resources.Messart_Spannung; } }
            static public string Widerstand { get { return Properties.Resources.Messart_Widerstand; } }
            static public string Leitwert { get { return Properties.Resources.Messart_Leitwert; } }
            static public string Leitfähigkeit { get { return Properties.Resources.Messart_Leitfähigkeit; } }
            static public string Windrichtung { get { return Properties.Resources.Messart_Windrichtung; } }
            static public string Kohlenoxyhämoglobin { get { return Properties.Resources.Messart_Kohlenoxyhämoglobin; } }
            static public string SchnittstellenBetrieb { get { return Properties.Resources.Messart_SchnittstellenBetrieb; } }
            /// <summary>
            /// Zeit is code 1000 in the enumeration, well apart from the sensor kinds, but reads
            /// its text the same way as every other entry here.
            /// </summary>
            static public string Zeit { get { return Properties.Resources.Messart_Zeit; } }

            /// <summary>
            /// Enumerationswerte in Abhängikeit der Messart bzw. dessen Aufzeichungscodes
            /// </summary>
            public enum _enum : long
            {
                /// <summary>
                /// Fehler
                /// </summary>
                Unbekannt = 0,
                #region Temperatur                                     
                /// <summary>
                /// Basistemperatur
                /// </summary>
                Temperatur = 1,
                /// <summary>
                /// -1K - n
                /// </summary>
                DifferenzTemperatur = 2,
                #endregion

                #region Feuchte
                /// <summary>
                /// m3/m3
                /// </summary>
                RelativeLuftfeuchtigkeit = 10,
                /// <summary>
                /// g/Kg
                /// </summary>
                FeuchteGehaltDerLuft = 11,
                /// <summary>
                /// J/kg
                /// </summary>
                Enthalpie = 12,
                /// <summary>
                /// C
                /// </summary>
                TaupunktTemperatur = 13,
                /// <summary>
                /// K
                /// </summary>
                TaupunktAbstand = 14,
                /// <summary>
                /// C
                /// </summary>
                FeuchtkugelTemperatur = 15,
                /// <summary>
                /// kg/kg
                /// </summary>
                MaterialFeuchte = 16,
                /// <summary>
                /// g/m3(abs)
                /// </summary>
                AbsoluteFeuchte = 17,
                /// <summary>
                /// g/m3(abs) | g/kg | %m3
                /// </summary>
                Wassergehalt = 18,
                #endregion

                #region Druck
                /// <summary>
                /// Bar-0
                /// </summary>
                AbsolutDruck = 20,
                /// <summary>
                /// Bar
                /// </summary>
                RelativDruck = 21,
                /// <summary>
                /// Bar-0
                /// </summary>
                MinimalDruckAbsolut = 22,
                /// <summary>
                /// Bar-0
                /// </summary>
                MaximalDruckAbsolut = 23,
                /// <summary>
                /// Bar
                /// </summary>
                MinimalDruckRelativ = 24,
                /// <summary>
                /// Bar
                /// </summary>
                MaximalDruckRelativ = 25,
                //DifferenzDruck, MinamalDruckDifferenz, MaximalDruckDifferenz
                /// <summary>
                /// Bar
                /// </summary>
                DifferenzDruck = 26,
                /// <summary>
                /// Bar
                /// </summary>
                MinamalDruckDifferenz = 27,
                /// <summary>
                /// Bar
                /// </summary>
                MaximalDruckDifferenz = 28,
                #endregion

                #region Medienanalyse - Flüssigkeit
                // FlüssigkeitsLeitfähigkeit,FlüssigkeitsWiderstand,Salinität,FiltratTrockenRückstand,FlüssigkeitsLeitwert,SpezifischerFlüssigkeitsWiderstand
                /// <summary>
                /// siemens/centimeter
                /// </summary>
                FlüssigkeitsLeitfähigkeit = 30,
                /// <summary>
                /// ohm*centimeter
                /// </summary>
                FlüssigkeitsWiderstand = 31,
                /// <summary>
                /// promille
                /// </summary>
                Salinität = 32,
                /// <summary>
                /// mg/l
                /// </summary>
                FiltratTrockenRückstand = 33,
                /// <summary>
                /// siemens
                /// </summary>
                FlüssigkeitsLeitwert = 34,
                /// <summary>
                /// k*ohm*centimeter
                /// </summary>
                SpezifischerFlüssigkeitsWiderstand = 35,
                #endregion

                #region Medienanalyse - Redox
                //pHWert,RedoxPotential,RedoxPotentialWasserstoffelektrode,rHWert
                /// <summary>
                /// pH
                /// </summary>
                pHWert = 40,
                /// <summary>
                /// mV
                /// </summary>
                RedoxPotential = 41,
                /// <summary>
                /// mV
                /// </summary>
                RedoxPotentialWasserstoffelektrode = 42,
                /// <summary>
                /// pH
                /// </summary>
                rHWert = 43,
                #endregion

                #region Medienanalyse - Sauerstoff
                //SauerstoffPartialdruckGelöst, SauerstoffKonzentrationGelöst , SauerstoffSättigungGelöst, SauerstoffPartialdruckGasförmig, SauerstoffKonzentrationGasförmig
                /// <summary>
                ///  mbar
                /// </summary>
                SauerstoffPartialdruckGelöst = 50,
                /// <summary>
                /// mg/l | %
                /// </summary>
                SauerstoffKonzentrationGelöst = 51,
                /// <summary>
                /// %
                /// </summary>
                SauerstoffSättigungGelöst = 52,
                /// <summary>
                /// mbar
                /// </summary>
                SauerstoffPartialdruckGasförmig = 53,
                /// <summary>
                /// mg/l | %
                /// </summary>
                SauerstoffKonzentrationGasförmig = 54,
                #endregion

                #region Medienanalyse - Schadstoffe
                //COKonzentrationGasförmig,CO2KonzentrationGasförmig
                /// <summary>
                /// ppm
                /// </summary>
                COKonzentrationGasförmig = 60,
                /// <summary>
                /// ppm
                /// </summary>
                CO2KonzentrationGasförmig = 61,
                #endregion

                #region Abstände und Höhenmessung
                //Abstand, Höhe, Füllstand
                /// <summary>
                /// m|cm
                /// </summary>
                Abstand = 70,
                /// <summary>
                /// m|KM (über/unter NN)
                /// </summary>
                Höhe = 71,
                /// <summary>
                /// m|cm
                /// </summary>
                Füllstand = 72,
                #endregion

                #region Drehzahl, Zähler
                //Frequenz,Drehzahl,Zähler,Impulse
                /// <summary>
                /// HZ
                /// </summary>
                Frequenz = 100,
                /// <summary>
                /// Umdrehungen pro Minute
                /// </summary>
                Drehzahl = 101,
                /// <summary>
                /// Int
                /// </summary>
                Zähler = 102,
                /// <summary>
                /// Ima/s
                /// </summary>
                Impulse = 103,
                /// <summary>
                /// Wert-x0 
                /// </summary>
                MittelwertDruckAbsolut = 110,
                /// <summary>
                /// Wert-x0 
                /// </summary>
                MittelwertDruckRelativ = 111,
                #endregion

                #region Geschwindigkeit
                //Geschwindigkeit,Strömung
                /// <summary>
                /// m/s 
                /// </summary>
                Geschwindigkeit = 120,
                /// <summary>
                /// m/s
                /// </summary>
                Strömung = 140,
                #endregion

                #region Norm-Analogsignale
                //Strom, Spannung, Widerstand, Normsignal(Strom|Spannung)
                /// <summary>
                /// A
                /// </summary>
                Strom = 160,
                /// <summary>
                /// V
                /// </summary>
                Spannung = 180,
                /// <summary>
                /// OHM
                /// </summary>
                Widerstand = 200,
                #endregion

                #region Stoffparameter
                //Leitwert,Leitfähigkeit,Windrichtung,Kohlenoxyhämoglobin
                /// <summary>
                /// OHM
                /// </summary>
                Leitwert = 220,
                /// <summary>
                /// Leitwert is 220 and this member 221; 222 is not assigned, so a code of 222 fails
                /// IsDefined and comes out as the Unbekannt text and, for Icon, as the
                /// question-mark image.
                /// </summary>
                Leitfähigkeit = 221,
                /// <summary>
                /// °
                /// </summary>
                Windrichtung = 223,
                /// <summary>
                /// 224 before this member and 226 to 238 after it are unassigned, up to
                /// SchnittstellenBetrieb at 239; codes in those gaps count as undefined everywhere
                /// IsDefined is used.
                /// </summary>
                Kohlenoxyhämoglobin = 225,

                #endregion

                /// <summary>
                /// ähnlich einer Busybox in Elektronik-Aufbauten
                /// </summary>
                SchnittstellenBetrieb = 239,   //bei den SensorModulen ist das der letze Wert.
                /// <summary>
                /// Wird für die Aufzeichungszeit verwendet und nich b ei Messarten
                /// </summary>
                Zeit = 1000, 

            }


        }

       
        /// <summary>
        /// Enumeratoren, Image, und string-Getter für Einheiten
        /// </summary>
        public static class Einheiten
        {
            /// <summary>
            /// Enumerationswerte in Abhängikeit der Einheit bzw. dessen Aufzeichungscodes
            /// </summary>
            public enum _enum : long
            {
                /// <summary>
                /// Fehler
                /// </summary>
                Unbekannt = 0,
                #region Temperatur 
                /// <summary>
                /// °C - Temperatur in Celsius
                /// </summary>
                Celsius = 1,
                /// <summary>
                /// °F - Temperatur in Fahrenheit
                /// </summary>
                Fahrenheit = 2,
                /// <summary>
                /// K - Temperatur in Kelvin
                /// </summary>
                Kelvin = 3,
                #endregion

                #region Feuchte
                /// <summary>
                /// rH[%] - Relative Luftfeuchtigkeit in Prozent: Hierfür werden Messmodule von Systemtechnik genutzt, bei denen der Messbereich fest programmiert ist.
                /// </summary>
                RelativeLuftfeuchtigkeitInProzent = 10,
                #endregion

                #region Druck
                /// <summary>
                /// inHG[0°C]- Absolutdruck  in Zoll Quecksilbersäule
                /// </summary>
                inHG0 = 18,
                /// <summary>
                /// -9.99 - 9.99 in Zoll Quecksilbersäule inHG[60°F]
                /// </summary>
                inHG60 = 19,
                /// <summary>
                /// bar
                /// </summary>
                Bar = 20,
                /// <summary>
                /// mbar
                /// </summary>
                mbar = 21,
                /// <summary>
                /// Paskal
                /// </summary>
                Pascal = 22,
                /// <summary>
                /// hPa [hectopascal]
                /// </summary>
                HektoPascal = 23,
                /// <summary>
                /// kPa
                /// </summary>
                KiloPascal = 24,
                /// <summary>
                /// MPa
                /// </summary>
                MegaPascal = 25,
                /// <summary>
                /// kg/cm2
                /// </summary>
                kg_pro_cm2 = 26,
                /// <summary>
                /// mmHg
                /// </summary>
                mmHg = 27,
                /// <summary>
                /// psi
                /// </summary>
                PSI = 28,
                /// <summary>
                /// mmH2O
                /// </summary>
                mmH2O = 29,
                #endregion

                #region Medienanalyse - Flüssigkeit
                // FlüssigkeitsLeitfähigkeit,FlüssigkeitsWiderstand,Salinität,FiltratTrockenRückstand,FlüssigkeitsLeitwert,SpezifischerFlüssigkeitsWiderstand
                /// <summary>
                /// siemens/centimeter
                /// </summary>
                SiemensProCentimeter = 30,
                /// <summary>
                /// siemens/centimeter
                /// </summary>
                MilliSiemensProCentimeter = 31,
                /// <summary>
                /// siemens/centimeter
                /// </summary>
                MicroSiemensProCentimeter = 32,
                #endregion

                #region Medienanalyse - Redox
                /// <summary>
                /// pH
                /// </summary>
                pH = 40,
                /// <summary>
                /// pH
                /// </summary>
                rH = 42,
                #endregion               

                #region Medienanalyse - Sauerstoff
                //SauerstoffPartialdruckGelöst, SauerstoffKonzentrationGelöst , SauerstoffSättigungGelöst, SauerstoffPartialdruckGasförmig, SauerstoffKonzentrationGasförmig
                /// <summary>
                /// mg/l 
                /// </summary>
                SauersteoffMilligramProLiter = 45,
                /// <summary>
                /// % 
                /// </summary>
                SausertoffSättigungInProzent = 46,
                /// <summary>
                /// % 
                /// </summary>
                SausertoffProzent = 47,
                #endregion

                #region Drehzahl, Zähler
                //Frequenz,Drehzahl,Zähler,Impulse
                /// <summary>
                /// r/min
                /// </summary>
                UmdrehungenProMinute = 50,
                /// <summary>
                /// Frequenz in Hz
                /// </summary>
                Hertz = 53,
                /// <summary>
                /// Anzahl der Impulse in Integer (auch als Energiezählung möglcih)
                /// </summary>
                Impulse = 55,
                #endregion

                #region Geschwindigkeit
                //Geschwindigkeit,Strömung
                /// <summary>
                /// m/s
                /// </summary>
                MeterProSekunde = 60,
                /// <summary>
                /// km/h
                /// </summary>
                KilometerProStunde = 61,
                #endregion

                #region Länge
                //Abstände
                /// <summary>
                /// mm
                /// </summary>
                MilliMeter = 70,
                /// <summary>
                /// m
                /// </summary>
                Meter = 71,
                /// <summary>
                /// inch
                /// </summary>
                Inch = 72,
               /// <summary>
                ///  feet
               /// </summary>
                Fuss = 73,
                /// <summary>
                /// cm
                /// </summary>
                CentiMeter = 74,
                /// <summary>
                /// km
                /// </summary>
                KiloMeter = 75,
                #endregion


                #region Volumenstrom
                //Strömung
                /// <summary>
                /// l/s
                /// </summary>
                LiterProSekunde = 79,
                /// <summary>
                /// l/h
                /// </summary>
                LiterProStunde = 80,
                /// <summary>
                ///  l/m
                /// </summary>
                LiterProMinute = 81,
                /// <summary>
                /// m3/s
                /// </summary>
                KubikMeterProSekunde = 82,
                /// <summary>
                /// m3/m
                /// </summary>
                KubikMeterProMinute = 83,
                /// <summary>
                /// m3/h
                /// </summary>
                KubikMeterProStunde = 84,
                #endregion

                #region Gewicht
                /// <summary>
                /// g
                /// </summary>
                Gramm = 90,
                /// <summary>
                /// Kg
                /// </summary>
                KiloGramm = 91,
                /// <summary>
                /// N
                /// </summary>
                Newton = 92,
                /// <summary>
                /// Nm
                /// </summary>
                NewtonMeter = 93,
                /// <summary>
                /// t
                /// </summary>
                Tonne = 94,

                #endregion

                #region Fehler Norm-Analog
                /// <summary>
                /// A
                /// </summary>
                Ampere = 100,
                /// <summary>
                /// mA
                /// </summary>
                MilliAmpere = 101,
                /// <summary>
                /// uA
                /// </summary>
                MicroAmpere = 102,
                /// <summary>
                /// V
                /// </summary>
                Volt = 105,
                /// <summary>
                /// mV
                /// </summary>
                MilliVolt = 106,
                /// <summary>
                /// uV
                /// </summary>
                MicroVolt = 107,
                /// <summary>
                /// W
                /// </summary>
                Watt = 111,
                /// <summary>
                /// kW
                /// </summary>
                KiloWatt = 112,
                /// <summary>
                /// Ws
                /// </summary>
                WattStunden = 115,
                /// <summary>
                /// kWh
                /// </summary>
                KiloWattStunden = 116,
                /// <summary>
                /// Ws/m2
                /// </summary>
                WattStundenProQuadratmeter = 119,
                /// <summary>
                /// mOhm
                /// </summary>
                MilliOhm = 120,
                /// <summary>
                /// Ohm
                /// </summary>
                Ohm = 121,
                /// <summary>
                /// kOhm
                /// </summary>
                KiloOhm = 122,
                /// <summary>
                /// MegaOhm
                /// </summary>
                MegaOhm = 123,
                /// <summary>
                /// kOhm/cm
                /// </summary>
                KiloOhmCentiMeter = 124,
                /// <summary>
                /// MegaOhm/cm
                /// </summary>
                MegaOhmCentiMeter = 125,
                #endregion

                #region Stoffparameter
                /// <summary>
                /// %
                /// </summary>
                Prozent = 150,
                /// <summary>
                /// °
                /// </summary>
                Grad = 151,
                /// <summary>
                /// ppm
                /// </summary>
                PartsPerMillion = 152,
                /// <summary>
                /// ppb
                /// </summary>
                PartsPerBillion = 153,
                /// <summary>
                /// g/kg
                /// </summary>
                GrammProKiloGramm = 160,
                /// <summary>
                /// g/m3 
                /// </summary>
                GrammProKubikmeter = 161,
                /// <summary>
                /// mg/m3 
                /// </summary>
                MilliGrammProKubikmeter = 162,
                /// <summary>
                /// ug/m3 
                /// </summary>
                MicroGrammProKubikmeter = 163,
                /// <summary>
                /// kJ/kg
                /// </summary>
                KiloJouleProKiloGramm = 170,
                /// <summary>
                /// kcal/kg
                /// </summary>
                KiloKalorieProKiloGramm = 171,
                /// <summary>
                /// mg/l
                /// </summary>
                MilliGrammProLiter = 172,
                /// <summary>
                /// g/l
                /// </summary>
                GrammProLiter = 173,
                /// <summary>
                /// dB 
                /// </summary>
                dB = 175,
                /// <summary>
                /// dBm
                /// </summary>
                dBm = 176,
                /// <summary>
                /// dBA
                /// </summary>
                dBA = 177, 
                #endregion

                #region Zeitangaben
                /// <summary>
                /// uS 
                /// </summary>
                MicroSekunde = 200,
                /// <summary>
                /// mS 
                /// </summary>
                MilliSekunde = 201,
                /// <summary>
                /// Sec
                /// </summary>
                Sekunde = 202,
                /// <summary>
                ///  minuten
                /// </summary>
                Minute = 203,
                /// <summary>
                /// Stunden
                /// </summary>
                Stunde = 204,
                /// <summary>
                ///Tag
                /// </summary>
                Tag = 205,
                /// <summary>
                /// Monat
                /// </summary>
                Monat = 206,
                /// <summary>
                /// Jahr
                /// </summary>
                Jahr = 207

                #endregion
            }

            /// <summary>
            /// Gibt die Messarteneinheitdes string zurück
            /// </summary>
            /// <param name="in_enum"></param>
            /// <returns></returns>
            static public string GetString(Lokalisierung.Einheiten._enum in_enum)
            {
                // Same scheme as Messarten.GetString: an undefined unit code, e.g. (_enum)4, never
                // enters the switch and yields the Einheit_Unbekannt text.
                string retString = Properties.Resources.Einheit_Unbekannt;
                // IsDefined on the typed value filters casts of arbitrary numbers, such as
                // (_enum)999, before the switch.
                if (Enum.IsDefined(typeof(Lokalisierung.Einheiten._enum), in_enum))
                {
                    // Cases are sorted by name, not by code, and every defined unit, Unbekannt
                    // included, has its own case mapping to the resource string with the prefix
                    // Einheit_.
                    switch ((Lokalisierung.Einheiten._enum)in_enum)
                    {
                        case Lokalisierung.Einheiten._enum.Ampere: { retString = Properties.Resources.Einheit_Ampere; break; }
                        case Lokalisierung.Einheiten._enum.Bar: { retString = Properties.Resources.Einheit_Bar; break; }
                        case Lokalisierung.Einheiten._enum.Celsius: { retString = Properties.Resources.Einheit_Celsius; break; }
                        case Lokalisierung.Einheiten._enum.CentiMeter: { retString = Properties.Resources.Einheit_CentiMeter; break; }
                        case Lokalisierung.Einheiten._enum.dB: { retString = Properties.Resources.Einheit_dB; break; }
                        case Lokalisierung.Einheiten._enum.dBA: { retString = Properties.Resources.Einheit_dBA; break; }
                        case Lokalisierung.Einheiten._enum.dBm: { retString = Properties.Resources.Einheit_dBm; break; }
                        case Lokalisierung.Einheiten._enum.Fahrenheit: { retString = Properties.Resources.Einheit_Fahrenheit; break; }
                        case Lokalisierung.Einheiten._enum.Fuss: { retString = Properties.Resources.Einheit_Fuss; break; }
                        case Lokalisierung.Einheiten._enum.Grad: { retString = Properties.Resources.Einheit_Grad; break; }
                        case Lokalisierung.Einheiten._enum.Gramm: { retString = Properties.Resources.Einheit_Gramm; break; }
                        case Lokalisierung.Einheiten._enum.GrammProKiloGramm: { retString = Properties.Resources.Einheit_GrammProKiloGramm; break; }
                        case Lokalisierung.Einheiten._enum.GrammProKubikmeter: { retString = Properties.Resources.Einheit_GrammProKubikmeter; break; }
                        case Lokalisierung.Einheiten._enum.GrammProLiter: { retString = Properties.Resources.Einheit_GrammProLiter; break; }
                        case Lokalisierung.Einheiten._enum.HektoPascal: { retString = Properties.Resources.Einheit_HektoPascal; break; }
                        case Lokalisierung.Einheiten._enum.Hertz: { retString = Properties.Resources.Einheit_Hertz; break; }
                        case Lokalisierung.Einheiten._enum.Impulse: { retString = Properties.Resources.Einheit_Impulse; break; }
                        case Lokalisierung.Einheiten._enum.Inch: { retString = Properties.Resources.Einheit_Inch; break; }
                        case Lokalisierung.Einheiten._enum.inHG0: { retString = Properties.Resources.Einheit_inHG0; break; }
                        case Lokalisierung.Einheiten._enum.inHG60: { retString = Properties.Resources.Einheit_inHG60; break; }
                        case Lokalisierung.Einheiten._enum.Jahr: { retString = Properties.Resources.Einheit_Jahr; break; }
                        case Lokalisierung.Einheiten._enum.Kelvin: { retString = Properties.Resources.Einheit_Kelvin; break; }
                        case Lokalisierung.Einheiten._enum.kg_pro_cm2: { retString = Properties.Resources.Einheit_kg_pro_cm2; break; }
                        case Lokalisierung.Einheiten._enum.KiloGramm: { retString = Properties.Resources.Einheit_KiloGramm; break; }
                        case Lokalisierung.Einheiten._enum.KiloJouleProKiloGramm: { retString = Properties.Resources.Einheit_KiloJouleProKiloGramm; break; }
                        case Lokalisierung.Einheiten._enum.KiloKalorieProKiloGramm: { retString = Properties.Resources.Einheit_KiloKalorieProKiloGramm; break; }
                        case Lokalisierung.Einheiten._enum.KiloMeter: { retString = Properties.Resources.Einheit_KiloMeter; break; }
                        case Lokalisierung.Einheiten._enum.KilometerProStunde: { retString = Properties.Resources.Einheit_KilometerProStunde; break; }
                        case Lokalisierung.Einheiten._enum.KiloOhm: { retString = Properties.Resources.Einheit_KiloOhm; break; }
                        case Lokalisierung.Einheiten._enum.KiloOhmCentiMeter: { retString = Properties.Resources.Einheit_KiloOhmCentiMeter; break; }
                        case Lokalisierung.Einheiten._enum.KiloPascal: { retString = Properties.Resources.Einheit_KiloPascal; break; }
                        case Lokalisierung.Einheiten._enum.KiloWatt: { retString = Properties.Resources.Einheit_KiloWatt; break; }
                        case Lokalisierung.Einheiten._enum.KiloWattStunden: { retString = Properties.Resources.Einheit_KiloWattStunden; break; }
                        case Lokalisierung.Einheiten._enum.KubikMeterProMinute: { retString = Properties.Resources.Einheit_KubikMeterProMinute; break; }
                        case Lokalisierung.Einheiten._enum.KubikMeterProSekunde: { retString = Properties.Resources.Einheit_KubikMeterProSekunde; break; }
                        case Lokalisierung.Einheiten._enum.KubikMeterProStunde: { retString = Properties.Resources.Einheit_KubikMeterProStunde; break; }
                        case Lokalisierung.Einheiten._enum.LiterProMinute: { retString = Properties.Resources.Einheit_LiterProMinute; break; }
                        case Lokalisierung.Einheiten._enum.LiterProSekunde: { retString = Properties.Resources.Einheit_LiterProSekunde; break; }
                        case Lokalisierung.Einheiten._enum.LiterProStunde: { retString = Properties.Resources.Einheit_LiterProStunde; break; }
                        case Lokalisierung.Einheiten._enum.mbar: { retString = Properties.Resources.Einheit_mbar; break; }
                        case Lokalisierung.Einheiten._enum.MegaOhm: { retString = Properties.Resources.Einheit_MegaOhm; break; }
                        case Lokalisierung.Einheiten._enum.MegaOhmCentiMeter: { retString = Properties.Resources.Einheit_MegaOhmCentiMeter; break; }
                        case Lokalisierung.Einheiten._enum.MegaPascal: { retString = Properties.Resources.Einheit_MegaPascal; break; }
                        case Lokalisierung.Einheiten._enum.Meter: { retString = Properties.Resources.Einheit_Meter; break; }
                        case Lokalisierung.Einheiten._enum.MeterProSekunde: { retString = Properties.Resources.Einheit_MeterProSekunde; break; }
                        case Lokalisierung.Einheiten._enum.MicroAmpere: { retString = Properties.Resources.Einheit_MicroAmpere; break; }
                        case Lokalisierung.Einheiten._enum.MicroGrammProKubikmeter: { retString = Properties.Resources.Einheit_MicroGrammProKubikmeter; break; }
                        case Lokalisierung.Einheiten._enum.MicroSekunde: { retString = Properties.Resources.Einheit_MicroSekunde; break; }
                        case Lokalisierung.Einheiten._enum.MicroSiemensProCentimeter: { retString = Properties.Resources.Einheit_MicroSiemensProCentimeter; break; }
                        case Lokalisierung.Einheiten._enum.MicroVolt: { retString = Properties.Resources.Einheit_MicroVolt; break; }
                        case Lokalisierung.Einheiten._enum.MilliAmpere: { retString = Properties.Resources.Einheit_MilliAmpere; break; }
                        case Lokalisierung.Einheiten._enum.MilliGrammProKubikmeter: { retString = Properties.Resources.Einheit_MilliGrammProKubikmeter; break; }
                        case Lokalisierung.Einheiten._enum.MilliGrammProLiter: { retString = Properties.Resources.Einheit_MilliGrammProLiter; break; }
                        case Lokalisierung.Einheiten._enum.MilliMeter: { retString = Properties.Resources.Einheit_MilliMeter; break; }
                        case Lokalisierung.Einheiten._enum.MilliOhm: { retString = Properties.Resources.Einheit_MilliOhm; break; }
                        case Lokalisierung.Einheiten._enum.MilliSekunde: { retString = Properties.Resources.Einheit_MilliSekunde; break; }
                        case Lokalisierung.Einheiten._enum.MilliSiemensProCentimeter: { retString = Properties.Resources.Einheit_MilliSiemensProCentimeter; break; }
                        case Lokalisierung.Einheiten._enum.MilliVolt: { retString = Properties.Resources.Einheit_MilliVolt; break; }
                        case Lokalisierung.Einheiten._enum.Minute: { retString = Properties.Resources.Einheit_Minute; break; }
                        case Lokalisierung.Einheiten._enum.mmH2O: { retString = Properties.Resources.Einheit_mmH2O; break; }
                        case Lokalisierung.Einheiten._enum.mmHg: { retString = Properties.Resources.Einheit_mmHg; break; }
                        case Lokalisierung.Einheiten._enum.Monat: { retString = Properties.Resources.Einheit_Monat; break; }
                        case Lokalisierung.Einheiten._enum.Newton: { retString = Properties.Resources.Einheit_Newton; break; }
                        case Lokalisierung.Einheiten._enum.NewtonMeter: { retString = Properties.Resources.Einheit_NewtonMeter; break; }
                        case Lokalisierung.Einheiten._enum.Ohm: { retString = Properties.Resources.Einheit_Ohm; break; }
                        case Lokalisierung.Einheiten._enum.PartsPerBillion: { retString = Properties.Resources.Einheit_PartsPerBillion; break; }
                        case Lokalisierung.Einheiten._enum.PartsPerMillion: { retString = Properties.Resources.Einheit_PartsPerMillion; break; }
                        case Lokalisierung.Einheiten._enum.Pascal: { retString = Properties.Resources.Einheit_Pascal; break; }
                        case Lokalisierung.Einheiten._enum.pH: { retString = Properties.Resources.Einheit_pH; break; }
                        case Lokalisierung.Einheiten._enum.Prozent: { retString = Properties.Resources.Einheit_Prozent; break; }
                        case Lokalisierung.Einheiten._enum.PSI: { retString = Properties.Resources.Einheit_PSI; break; }
                        case Lokalisierung.Einheiten._enum.RelativeLuftfeuchtigkeitInProzent: { retString = Properties.Resources.Einheit_RelativeLuftfeuchtigkeitInProzent; break; }
                        case Lokalisierung.Einheiten._enum.rH: { retString = Properties.Resources.Einheit_rH; break; }
                        case Lokalisierung.Einheiten._enum.SauersteoffMilligramProLiter: { retString = Properties.Resources.Einheit_SauersteoffMilligramProLiter; break; }
                        case Lokalisierung.Einheiten._enum.SausertoffProzent: { retString = Properties.Resources.Einheit_SausertoffProzent; break; }
                        case Lokalisierung.Einheiten._enum.SausertoffSättigungInProzent: { retString = Properties.Resources.Einheit_SausertoffSättigungInProzent; break; }
                        case Lokalisierung.Einheiten._enum.Sekunde: { retString = Properties.Resources.Einheit_Sekunde; break; }
                        case Lokalisierung.Einheiten._enum.SiemensProCentimeter: { retString = Properties.Resources.Einheit_SiemensProCentimeter; break; }
                        case Lokalisierung.Einheiten._enum.Stunde: { retString = Properties.Resources.Einheit_Stunde; break; }
                        case Lokalisierung.Einheiten._enum.Tag: { retString = Properties.Resources.Einheit_Tag; break; }
                        case Lokalisierung.Einheiten._enum.Tonne: { retString = Properties.Resources.Einheit_Tonne; break; }
                        case Lokalisierung.Einheiten._enum.UmdrehungenProMinute: { retString = Properties.Resources.Einheit_UmdrehungenProMinute; break; }
                        // Unbekannt has an explicit case here, so the default branch is reached by
                        // no defined value.
                        case Lokalisierung.Einheiten._enum.Unbekannt: { retString = Properties.Resources.Einheit_Unbekannt; break; }
                        case Lokalisierung.Einheiten._enum.Volt: { retString = Properties.Resources.Einheit_Volt; break; }
                        case Lokalisierung.Einheiten._enum.Watt: { retString = Properties.Resources.Einheit_Watt; break; }
                        case Lokalisierung.Einheiten._enum.WattStunden: { retString = Properties.Resources.Einheit_WattStunden; break; }
                        case Lokalisierung.Einheiten._enum.WattStundenProQuadratmeter: { retString = Properties.Resources.Einheit_WattStundenProQuadratmeter; break; }
                        default: { retString = Properties.Resources.Einheit_Unbekannt; break; }
                    }
                }
                // Either the matched unit text or the Unbekannt text; no other value can come
                // back.
                return retString;
            }

            /// <summary>
            /// Gibt die Messarteneinheitdes string zurück
            /// </summary>
            /// <param name="in_i64_EinheitenCode"></param>
            /// <returns></returns>
            static public string GetString(long? in_i64_EinheitenCode)
            {
                // Example: 1 gives the Celsius text, 21 the mbar text, 4 or null the Unbekannt
                // text.
                string retString = Properties.Resources.Einheit_Unbekannt;
                // HasValue has to come first, because Enum.IsDefined throws on null; the boxed
                // long matches the enum's long base type.
                if (in_i64_EinheitenCode.HasValue && Enum.IsDefined(typeof(Lokalisierung.Einheiten._enum), in_i64_EinheitenCode))
                {
                    // The cast only runs for codes IsDefined accepted, so it always yields a named
                    // unit.
                    Lokalisierung.Einheiten._enum enumEinheit = (Lokalisierung.Einheiten._enum)in_i64_EinheitenCode;

                    // The enum overload repeats the IsDefined check and performs the switch.
                    return Lokalisierung.Einheiten.GetString(enumEinheit);
                }
                // Reached for null and for undefined codes such as 4 or 999.
                return retString;
            }

            /// <summary>
            /// Unbekannt
            /// </summary>
            static public string Unbekannt { get { return Properties.Resources.Einheit_Unbekannt; } }

            //Kelvin, Celsius,Fahrenheit
            /// <summary>
            /// Temperatur in Kelvin
            /// </summary>
            static public string Kelvin { get { return Properties.Resources.Einheit_Kelvin; } }
            /// <summary>
            /// temperatur in Celsius
            /// </summary>
            static public string Celsius { get { return Properties.Resources.Einheit_Celsius; } }
            /// <summary>
            /// Temperatur in Fahrenheit
            /// </summary>
            static public string Fahrenheit { get { return Properties.Resources.Einheit_Fahrenheit; } }

            /// <summary>
            /// Gibt ein zur angegebenen Einheit passendes Image zurück.
            /// </summary>
            /// <param name="in_Einheit"></param>
            /// <returns></returns>
            public static Image Icon(Lokalisierung.Einheiten._enum in_Einheit)
            {
                // The whole body sits inside the try, so any failure, including a missing group
                // image, returns null. Example: Bar first tries Lokalisierung.Bar.png and, without
                // it, the pressure group gives Druck.png.
                try
                {
                    //gibt bei unbekannten zahlen unknown zurück
                    Lokalisierung.Einheiten._enum Einheit = Lokalisierung.Einheiten._enum.Unbekannt;
                    // Undefined values fall back to Unbekannt for the switch, which routes them to
                    // the question mark.
                    if (Enum.IsDefined(typeof(Lokalisierung.Einheiten._enum), in_Einheit))
                    {
                        Einheit = in_Einheit;
                    }

                    Assembly CurrAssembly;
                    Stream imageStream;

                    CurrAssembly = Assembly.GetExecutingAssembly();
                    // The name is built from the caller's value; for an undefined code such as 999
                    // Enum.ToString gives the digits, so the lookup tries Lokalisierung.999.png
                    // first.
                    imageStream = CurrAssembly.GetManifestResourceStream(string.Format("Lokalisierung.{0}.png", (Lokalisierung.Einheiten._enum)in_Einheit));

                    //Bei neuen Einheiten ohne PNG
                    if (imageStream == null)
                    {
                        // Units not listed, e.g. Pascal, Gramm, pH or Prozent, take the default
                        // question mark when they have no PNG of their own.
                        switch (Einheit)
                        {
                            // All three temperature units share the temperature image.
                            case Einheiten._enum.Kelvin:
                            case Einheiten._enum.Celsius:
                            case Einheiten._enum.Fahrenheit:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Temperatur.png");
                                break;

                            // The relative-humidity unit shares the image used for humidity kinds
                            // in Messarten.Icon.
                            case Einheiten._enum.RelativeLuftfeuchtigkeitInProzent:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.RelativeLuftfeuchteInProzent.png");
                                break;

                            // All six length units, metric and imperial, share the distance image.
                            case Einheiten._enum.Fuss:
                            case Einheiten._enum.Inch:
                            case Einheiten._enum.Meter:
                            case Einheiten._enum.MilliMeter:
                            case Einheiten._enum.CentiMeter:
                            case Einheiten._enum.KiloMeter:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Abstand.png");
                                break;

                            // Besides pressure units this group contains the mass concentrations
                            // mg/m3, µg/m3 and mg/l, so those show Druck.png as well; Pascal,
                            // MegaPascal and kg/cm2 are not in it.
                            case Einheiten._enum.mmHg:
                            case Einheiten._enum.inHG0:
                            case Einheiten._enum.inHG60:
                            case Einheiten._enum.Bar:
                            case Einheiten._enum.mbar:
                            case Einheiten._enum.HektoPascal:
                            case Einheiten._enum.KiloPascal:
                            case Einheiten._enum.PSI:
                            case Einheiten._enum.mmH2O:
                            case Einheiten._enum.MilliGrammProKubikmeter:
                            case Einheiten._enum.MicroGrammProKubikmeter:
                            case Einheiten._enum.MilliGrammProLiter:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Druck.png");
                                break;

                           
                            // Voltage and current units from micro to base share the norm-signal
                            // image.
                            case Einheiten._enum.Volt:
                            case Einheiten._enum.MilliVolt:
                            case Einheiten._enum.MicroVolt:
                            case Einheiten._enum.Ampere:
                            case Einheiten._enum.MilliAmpere:
                            case Einheiten._enum.MicroAmpere:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Normsignal.png");
                                break;

                            // Revolutions per minute and the three litre flows share Drehzahl.png;
                            // cubic-metre flows are not listed and reach the default.
                            case Einheiten._enum.UmdrehungenProMinute:
                            case Einheiten._enum.LiterProSekunde:
                            case Einheiten._enum.LiterProStunde:
                            case Einheiten._enum.LiterProMinute:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Drehzahl.png");
                                break;

                            // Both speed units share the speed image.
                            case Einheiten._enum.MeterProSekunde:
                            case Einheiten._enum.KilometerProStunde:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Geschwindigkeit.png");
                                break;

                            // Time units from second to year share Zeit.png; micro- and
                            // milliseconds are not in this group and reach the default.
                            case Einheiten._enum.Sekunde:
                            case Einheiten._enum.Minute:
                            case Einheiten._enum.Stunde:
                            case Einheiten._enum.Tag:
                            case Einheiten._enum.Monat:
                            case Einheiten._enum.Jahr:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Zeit.png");
                                break;

                            // Power units use Glühbirne.png.
                            case Einheiten._enum.Watt:
                            case Einheiten._enum.KiloWatt:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Glühbirne.png");
                                break;

                            // Energy units use Leistung.png; WattStundenProQuadratmeter is not in
                            // this group.
                            case Einheiten._enum.WattStunden:
                            case Einheiten._enum.KiloWattStunden:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Leistung.png");
                                break;

                            // The three decibel units share the loudness image.
                            case Einheiten._enum.dB:
                            case Einheiten._enum.dBm:
                            case Einheiten._enum.dBA:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Lautstärke.png");
                                break;

                            // Also reached by Unbekannt, so every undefined input without a
                            // digit-named PNG ends with the question mark.
                            default:
                                imageStream = CurrAssembly.GetManifestResourceStream("Lokalisierung.Fragezeichen.png");
                                break;

                        }
                    }

                    // A null stream from a missing group resource makes Image.FromStream throw,
                    // which the catch turns into null.
                    return Image.FromStream(imageStream);
                }
                catch
                {
                    // Callers of Icon have to handle null, since any exception in the body ends
                    // here.
                    return null;
                }

            }

            // Einheiten im Klartext
            static public string RelativeLuftfeuchtigkeitInProzent { get { return Properties.Resources.Einheit_RelativeLuftfeuchtigkeitInProzent; } }
            /// <summary>
            /// Plain forwarders to generated unit strings that bypass the enumeration completely;
            /// unlike GetString they cannot return the Unbekannt text for a bad input, as they take
            /// none.
            /// </summary>
            static public string inHG0 { get { return Properties.Resources.Einheit_inHG0; } }
            static public string inHG60 { get { return Properties.Resources.Einheit_inHG60; } }
            static public string Bar { get { return Properties.Resources.Einheit_Bar; } }
            static public string mbar { get { return Properties.Resources.Einheit_mbar; } }
            static public string Pascal { get { return Properties.Resources.Einheit_Pascal; } }
            static public string HektoPascal { get { return Properties.Resources.Einheit_HektoPascal; } }
            static public string KiloPascal { get { return Properties.Resources.Einheit_KiloPascal; } }
            static public string kg_pro_cm2 { get { return Properties.Resources.Einheit_kg_pro_cm2; } }
            static public string mmHg { get { return Properties.Resources.Einheit_mmHg; } }
            static public string PSI { get { return Properties.Resources.Einheit_PSI; } }
            static public string mmH2O { get { return Properties.Resources.Einheit_mmH2O; } }
            static public string SiemensProCentimeter { get { return Properties.Resources.Einheit_SiemensProCentimeter; } }
            static public string MilliSiemensProCentimeter { get { return Properties.Resources.Einheit_MilliSiemensProCentimeter; } }
            static public string MicroSiemensProCentimeter { get { return Properties.Resources.Einheit_MicroSiemensProCentimeter; } }
            static public string pH { get { return Properties.Resources.Einheit_pH; } }
            static public string rH { get { return Properties.Resources.Einheit_rH; } }
            static public string SauersteoffMilligramProLiter { get { return Properties.Resources.Einheit_SauersteoffMilligramProLiter; } }
            static public string SausertoffSättigungInProzent { get { return Properties.Resources.Einheit_SausertoffSättigungInProzent; } }
            static public string SausertoffProzent { get { return Properties.Resources.Einheit_SausertoffProzent; } }
            static public string UmdrehungenProMinute { get { return Properties.Resources.Einheit_UmdrehungenProMinute; } }
            static public string Hertz { get { return Properties.Resources.Einheit_Hertz; } }
            static public string Impulse { get { return Properties.Resources.Einheit_Impulse; } }
            static public string MeterProSekunde { get { return Properties.Resources.Einheit_MeterProSekunde; } }
            static public string KilometerProStunde { get { return Properties.Resources.Einheit_KilometerProStunde; } }
            static public string MilliMeter { get { return Properties.Resources.Einheit_MilliMeter; } }
            static public string Meter { get { return Properties.Resources.Einheit_Meter; } }
            static public string Inch { get { return Properties.Resources.Einheit_Inch; } }
            static public string Fuss { get { return Properties.Resources.Einheit_Fuss; } }
            static public string CentiMeter { get { return Properties.Resources.Einheit_CentiMeter; } }
            static public string KiloMeter { get { return Properties.Resources.Einheit_KiloMeter; } }
            static public string LiterProSekunde { get { return Properties.Resources.Einheit_LiterProSekunde; } }
            static public string LiterProStunde { get { return Properties.Resources.Einheit_LiterProStunde; } }
            static public string LiterProMinute { get { return Properties.Resources.Einheit_LiterProMinute; } }
            static public string KubikMeterProSekunde { get { return Properties.Resources.Einheit_KubikMeterProSekunde; } }
            static public string KubikMeterProMinute { get { return Properties.Resources.Einheit_KubikMeterProMinute; } }
            static public string KubikMeterProStunde { get { return Properties.Resources.Einheit_KubikMeterProStunde; } }
            static public string Gramm { get { return Properties.Resources.Einheit_Gramm; } }
            static public string KiloGramm { get { return Properties.Resources.Einheit_KiloGramm; } }
            static public string Newton { get { return Properties.Resources.Einheit_Newton; } }
            static public string NewtonMeter { get { return Properties.Resources.Einheit_NewtonMeter; } }
            static public string Tonne { get { return Properties.Resources.Einheit_Tonne; } }
            static public string Ampere { get { return Properties.Resources.Einheit_Ampere; } }
            static public string MilliAmpere { get { return Properties.Resources.Einheit_MilliAmpere; } }
            static public string MicroAmpere { get { return Properties.Resources.Einheit_MicroAmpere; } }
            static public string Volt { get { return Properties.Resources.Einheit_Volt; } }
            static public string MilliVolt { get { return Properties.Resources.Einheit_MilliVolt; } }
            static public string MicroVolt { get { return Properties.Resources.Einheit_MicroVolt; } }
            static public string Watt { get { return Properties.Resources.Einheit_Watt; } }
            static public string KiloWatt { get { return Properties.Resources.Einheit_KiloWatt; } }
            static public string WattStunden { get { return Properties.Resources.Einheit_WattStunden; } }
            static public string KiloWattStunden { get { return Properties.Resources.Einheit_KiloWattStunden; } }
            static public string WattStundenProQuadratmeter { get { return Properties.Resources.Einheit_WattStundenProQuadratmeter; } }
            static public string MilliOhm { get { return Properties.Resources.Einheit_MilliOhm; } }
            static public string Ohm { get { return Properties.Resources.Einheit_Ohm; } }
            static public string KiloOhm { get { return Properties.Resources.Einheit_KiloOhm; } }
            static public string MegaOhm { get { return Properties.Resources.Einheit_MegaOhm; } }
            static public string KiloOhmCentiMeter { get { return Properties.Resources.Einheit_KiloOhmCentiMeter; } }
            static public string MegaOhmCentiMeter { get { return Properties.Resources.Einheit_MegaOhmCentiMeter; } }
            static public string Prozent { get { return Properties.Resources.Einheit_Prozent; } }
            static public string Grad { get { return Properties.Resources.Einheit_Grad; } }
            static public string PartsPerMillion { get { return Properties.Resources.Einheit_PartsPerMillion; } }
            static public string PartsPerBillion { get { return Properties.Resources.Einheit_PartsPerBillion; } }
            static public string GrammProKiloGramm { get { return Properties.Resources.Einheit_GrammProKiloGramm; } }
            static public string GrammProKubikmeter { get { return Properties.Resources.Einheit_GrammProKubikmeter; } }
            static public string MilliGrammProKubikmeter { get { return Properties.Resources.Einheit_MilliGrammProKubikmeter; } }
            static public string MicroGrammProKubikmeter { get { return Properties.Resources.Einheit_MicroGrammProKubikmeter; } }
            static public string KiloJouleProKiloGramm { get { return Properties.Resources.Einheit_KiloJouleProKiloGramm; } }
            static public string KiloKalorieProKiloGramm { get { return Properties.Resources.Einheit_KiloKalorieProKiloGramm; } }
            static public string MilliGrammProLiter { get { return Properties.Resources.Einheit_MilliGrammProLiter; } }
            static public string GrammProLiter { get { return Properties.Resources.Einheit_GrammProLiter; } }
            static public string dB { get { return Properties.Resources.Einheit_dB; } }
            static public string dBm { get { return Properties.Resources.Einheit_dBm; } }
            static public string dBA { get { return Properties.Resources.Einheit_dBA; } }
            static public string MicroSekunde { get { return Properties.Resources.Einheit_MicroSekunde; } }
            static public string MilliSekunde { get { return Properties.Resources.Einheit_MilliSekunde; } }
            static public string Sekunde { get { return Properties.Resources.Einheit_Sekunde; } }
            static public string Minute { get { return Properties.Resources.Einheit_Minute; } }
            static public string Stunde { get { return Properties.Resources.Einheit_Stunde; } }
            static public string Tag { get { return Properties.Resources.Einheit_Tag; } }
            static public string Monat { get { return Properties.Resources.Einheit_Monat; } }
            static public string Jahr { get { return Properties.Resources.Einheit_Jahr; } }
        }

        /// <summary>
        /// Fehlerausgaben und Fehlercodes 
        /// </summary>
        public static class FehlerMeldungen
        {
            /// <summary>
            /// Für den "Schälüsel" genutzter Prefix
            /// </summary>
            public static string Prefix = "FehlerMeldungen_";
            /// <summary>
            /// Fehler-Code
            /// </summary>
            public enum _enum : long
            {
                /// <summary>
                /// Unbekannt
                /// </summary>
                UnbekAnnterEASYBusFehlercode = -1,
                /// <summary>
                /// OK
                /// </summary>
                OK = 0,
                /// <summary>
                /// Funktion der Schnittstelle
                /// </summary>
                UngueltigeOderNichtUnterstuetztePortnummer = 1,
                /// <summary>
                /// Funktion der Schnittstelle PortBereitsGeoeffnet
                /// </summary>
                PortBereitsGeoeffnet = 2,
                /// <summary>
                /// Funktion der Schnittstelle PortNichtBereit
                /// </summary>
                PortNichtBereit = 3,
                /// <summary>
                /// Funktion der Schnittstelle KannKeineWarteschlAngenEinrichten
                /// </summary>
                KannKeineWarteschlAngenEinrichten = 4,
                /// <summary>
                /// Funktion der Schnittstelle FehlerInStAndardparametern
                /// </summary>
                FehlerInStAndardparametern = 5,
                /// <summary>
                /// Funktion der Schnittstelle PegelwAndlerWirdNichtUnterstuetztOderIstUngueltig
                /// </summary>
                PegelwAndlerWirdNichtUnterstuetztOderIstUngueltig = 6,
                /// <summary>
                /// Funktion der Schnittstelle HardwarePortNichtVorhAnden
                /// </summary>
                HardwarePortNichtVorhAnden = 10,
                /// <summary>
                /// Funktion der Schnittstelle UngueltigeBytegroesse
                /// </summary>
                UngueltigeBytegroesse = 11,
                /// <summary>
                /// Funktion der Schnittstelle NichtUnterstuetzteBaudrate
                /// </summary>
                NichtUnterstuetzteBaudrate = 12,
                /// <summary>
                /// Funktion der Schnittstelle BreakZustandDetektiert
                /// </summary>
                BreakZustandDetektiert = 13,
                /// <summary>
                /// Funktion der Schnittstelle FrameFehlerDetektiert
                /// </summary>
                FrameFehlerDetektiert = 14,
                /// <summary>
                /// Funktion der Schnittstelle ZeichenPufferUeberlaufAufgetreten
                /// </summary>
                ZeichenPufferUeberlaufAufgetreten = 15,
                /// <summary>
                /// Funktion der Schnittstelle EingangsPufferUeberlaufAufgetreten
                /// </summary>
                EingangsPufferUeberlaufAufgetreten = 16,
                /// <summary>
                /// Funktion der Schnittstelle ParityFehlerDetektiert
                /// </summary>
                ParityFehlerDetektiert = 17,
                /// <summary>
                /// Funktion der Schnittstelle KonnteDCBNichtBilden
                /// </summary>
                KonnteDCBNichtBilden = 20,
                /// <summary>
                /// Funktion der Schnittstelle KonnteSchnittstelleNichtInitialisieren
                /// </summary>
                KonnteSchnittstelleNichtInitialisieren = 21,
                /// <summary>
                /// Funktion der Schnittstelle KonnteNachrichtNichtSenden
                /// </summary>
                KonnteNachrichtNichtSenden = 22,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerSensormodulAntwortetNicht
                /// </summary>
                UebertragungsfehlerSensormodulAntwortetNicht = 23,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerFalscheNachrichtenlaenge
                /// </summary>
                UebertragungsfehlerFalscheNachrichtenlaenge = 24,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerCRCFalsch
                /// </summary>
                UebertragungsfehlerCRCFalsch = 25,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerRueckgeleseneAdresseFalsch
                /// </summary>
                UebertragungsfehlerRueckgeleseneAdresseFalsch = 26,
                /// <summary>
                /// Funktion der Schnittstelle KonntePortNichtSchliessen
                /// </summary>
                KonntePortNichtSchliessen = 27,
                /// <summary>
                /// Funktion der Schnittstelle Testcode
                /// </summary>
                Testcode = 28,
                /// <summary>
                /// Funktion der Schnittstelle EchodatenNichtIdentisch
                /// </summary>
                EchodatenNichtIdentisch = 29,
                /// <summary>
                /// Funktion der Schnittstelle UebergebenerCodeUngueltig
                /// </summary>
                UebergebenerCodeUngueltig = 30,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerDezimalpunktinformationUngueltig
                /// </summary>
                UebertragungsfehlerDezimalpunktinformationUngueltig = 31,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerFFeldNichtKorrekt
                /// </summary>
                UebertragungsfehlerFFeldNichtKorrekt = 32,
                /// <summary>
                /// Funktion der Schnittstelle WertAusserhalbDesGueltigenBereichs
                /// </summary>
                WertAusserhalbDesGueltigenBereichs = 33,
                /// <summary>
                /// Funktion der Schnittstelle KeineEchodatenEmpfangen
                /// </summary>
                KeineEchodatenEmpfangen = 34,
                /// <summary>
                /// Funktion der Schnittstelle EchodatenUnvollstaendig
                /// </summary>
                EchodatenUnvollstaendig = 35,
                /// <summary>
                /// Funktion der Schnittstelle RueckgabewertIstFehlercode
                /// </summary>
                RueckgabewertIstFehlercode = 36,
                /// <summary>
                /// Funktion der Schnittstelle KonnteNachrichtNichtSendenCTSTimeout
                /// </summary>
                KonnteNachrichtNichtSendenCTSTimeout = 37,
                /// <summary>
                /// Funktion der Schnittstelle NegativeQuittungVomSensormodul
                /// </summary>
                NegativeQuittungVomSensormodul = 38,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerKontrollcodeF2NichtKorrekt
                /// </summary>
                UebertragungsfehlerKontrollcodeF2NichtKorrekt = 39,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerNachrichtenlaengenBitsNichtKorrekt
                /// </summary>
                UebertragungsfehlerNachrichtenlaengenBitsNichtKorrekt = 40,
                /// <summary>
                /// Funktion der Schnittstelle EmpfangeneDatenImGesperrtenWertebereich
                /// </summary>
                EmpfangeneDatenImGesperrtenWertebereich = 41,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerCRCCodeBeiEchodatenFalsch
                /// </summary>
                UebertragungsfehlerCRCCodeBeiEchodatenFalsch = 42,
                /// <summary>
                /// Funktion der Schnittstelle KonnteNachrichtNichtSendenCTSWechselt
                /// </summary>
                KonnteNachrichtNichtSendenCTSWechselt = 43,
                /// <summary>
                /// Funktion der Schnittstelle UebertragungsfehlerGesendeterUngleichEmpfangenerWertCRCOK
                /// </summary>
                UebertragungsfehlerGesendeterUngleichEmpfangenerWertCRCOK = 44,
                /// <summary>
                /// Funktion der Schnittstelle MehrAls240SensormoduleVorhAnden
                /// </summary>
                MehrAls240SensormoduleVorhAnden = 45,
                /// <summary>
                /// Funktion der Schnittstelle AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert
                /// </summary>
                AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert = 46,
                /// <summary>
                /// Funktion der Schnittstelle SysteminitialisierungFehlerhaft
                /// </summary>
                SysteminitialisierungFehlerhaft = 47,
                /// <summary>
                /// Funktion der Schnittstelle UnerwarteteAntwort
                /// </summary>
                UnerwarteteAntwort = -48,
                /// <summary>
                /// Funktion der Schnittstelle MehrAls20SensormoduleAnEinemEB3000Gefunden
                /// </summary>
                MehrAls20SensormoduleAnEinemEB3000Gefunden = -47,
                /// <summary>
                /// Funktion der Schnittstelle ModemAntwortetNicht
                /// </summary>
                ModemAntwortetNicht = 50,
                /// <summary>
                /// Funktion der Schnittstelle ModemAntwortFehlerhaft
                /// </summary>
                ModemAntwortFehlerhaft = 51,
                /// <summary>
                /// Funktion der Schnittstelle EsKonnteKeineVerbindungAufgebautWerden
                /// </summary>
                EsKonnteKeineVerbindungAufgebautWerden = 52,
                /// <summary>
                /// Funktion der Schnittstelle TimeoutBeiWaehlversuch
                /// </summary>
                EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch = 53,
                /// <summary>
                /// Funktion der Schnittstelle ZustandDerModemVerbindungKannNichtFestgestelltWerden
                /// </summary>
                ZustandDerModemVerbindungKannNichtFestgestelltWerden = 54,
                /// <summary>
                /// Funktion der Schnittstelle FehlerBeimEmpfangDerPasswortAnforderung
                /// </summary>
                FehlerBeimEmpfangDerPasswortAnforderung = 55,
                /// <summary>
                /// Funktion der Schnittstelle PasswortEingeben
                /// </summary>
                PasswortEingeben = 56,
                /// <summary>
                /// Funktion der Schnittstelle ModemFehlerBeiPassworteingabe
                /// </summary>
                ModemFehlerBeiPassworteingabe = 57,
                /// <summary>
                /// Funktion der Schnittstelle PassworteingabeWarFalsch
                /// </summary>
                PassworteingabeWarFalsch = 58,
                /// <summary>
                /// Funktion der Schnittstelle ProblemBeiVerbindungsaufbauMitMODEM
                /// </summary>
                ProblemBeiVerbindungsaufbauMitMODEM = 59,
                /// <summary>
                /// Funktion der Schnittstelle AntwortKannNichtDekodiertWerden
                /// </summary>
                AntwortKannNichtDekodiertWerden = 60,
                /// <summary>
                /// Funktion der Schnittstelle LokalerThreadSpeicherIndexUngültig
                /// </summary>
                LokalerThreadSpeicherIndexUngültig = 61,
                /// <summary>
                /// Funktion der Schnittstelle LokalerThreadSpeicherFehlerhaft
                /// </summary>
                LokalerThreadSpeicherFehlerhaft = 62,
                /// <summary>
                /// Funktion der Schnittstelle UngültigesHandle
                /// </summary>
                UngültigesHandle = 63,
                /// <summary>
                /// Funktion der Schnittstelle ZugriffAufSchnittstelleVerweigert
                /// </summary>
                ZugriffAufSchnittstelleVerweigert = 64,
                /// <summary>
                /// Funktion der Schnittstelle EBW240BreakOderUeberlastDetektiert
                /// </summary>
                EBW240BreakOderUeberlastDetektiert = 70,
                /// <summary>
                /// Funktion der Schnittstelle PegelwandlerBreakOderUeberlastDetektiert
                /// </summary>
                PegelwandlerUeberlastDetektiert = 71,
                /// <summary>
                /// Meldung des Hauptprogramms: Datenaufzeichnung wurde gestartet
                /// </summary>
                DatenAufzeichnungGestartet = 1000,
                /// <summary>
                /// Meldung des Hauptprogramms: Datenaufzeichnung wurde gestoppt 
                /// </summary>
                DatenAufzeichnungGestoppt = 1001,
                /// <summary>
                /// Meldung des Hauptprogramms: Programm gestartet
                /// </summary>
                ProgrammGestartet = 1100,
                /// <summary>
                /// Meldung des Hauptprogramms: Programm beendet
                /// </summary>
                ProgrammBeendet = 1101,
                /// <summary>
                /// Meldung des Hauptprogramms: Keine Daten vorhanden 
                /// </summary>
                KeineDatenVorhanden = 2000,
                /// <summary>
                /// Meldung des Hauptprogramms: Daten wurden noch nicht eingelesen
                /// </summary>
                DatenNochNichtEingelesen = 2001,
                /// <summary>
                /// Meldung des Hauptprogramms: ZykluszeitWurdeNichtEingehalten
                /// </summary>
                ZykluszeitWurdeNichtEingehalten = 2002,
                /// <summary>
                /// Messbereich wurde überschritten
                /// </summary>
                MessbereichÜberschritten = 100000000,
                /// <summary>
                /// Messbereich wurde unterschritten
                /// </summary>
                MessbereichUnterschritten = 100000001,
                /// <summary>
                /// Berechnung nicht möglich
                /// </summary>
                BerechnungNichtMöglich = 100000010,
                /// <summary>
                /// Systemfehler
                /// </summary>
                Systemfehler = 100000011,
                /// <summary>
                /// Battrieleer
                /// </summary>
                BatterieLeer = 100000012,
                /// <summary>
                /// Kein Sensor vorhanden
                /// </summary>
                KeinSensor = 100000013,
                /// <summary>
                /// Fehlercode wird von der Parser-Funktion bei nicht bekannten Status der EEPROM übergeben
                /// </summary>
                AufzeichnungsfehlerEEPROMFehler = 100000014,
                /// <summary>
                /// EEPROMChecksummeFalsch
                /// </summary>
                EEPROMChecksummeFalsch = 100000015,
                /// <summary>
                /// EEPROMFehler 6
                /// </summary>
                AufzeichnungsfehlerFehler6Systemneustart = 100000016,
                /// <summary>
                /// Datenzeiger fehlerhaft
                /// </summary>
                AufzeichnungsfehlerDatenzeiger = 100000017,
                /// <summary>
                /// AufzeichnungsfehlerMarkierungDatenUngültig
                /// </summary>
                AufzeichnungsfehlerMarkierungDatenUngültig = 100000018,
                /// <summary>
                /// DatenUngültig
                /// </summary>
                DatenUngültig = 100000019, 
            }

            /// <summary>
            /// Gibt den Fehlerstring für den übergebenen enum-Wert zurück.
            /// </summary>
            /// <param name="_i64_FehlerCode">Fehlercodewert</param>
            /// <returns></returns>
            public static string GetText(Int64 _i64_FehlerCode)
            {
                // Starts as the unknown-code member and is replaced only for defined codes; it
                // drives the switch and is not returned itself.
                FehlerMeldungen._enum ret_enum = FehlerMeldungen._enum.UnbekAnnterEASYBusFehlercode;
                // Default text for codes that fail IsDefined, e.g. 48 or 4711.
                string retString = Properties.Resources.FehlerMeldungen_UnbekAnnterEASYBusFehlercode;
                // The Int64 parameter matches the enum's long base type; Enum.IsDefined throws
                // ArgumentException for a boxed value of another integer type such as int, so this
                // parameter type matters. Examples: 25 gives the CRC error text, -48
                // UnerwarteteAntwort, 48 the unknown-code text.
                if (Enum.IsDefined(typeof(FehlerMeldungen._enum), _i64_FehlerCode))
                {
                    ret_enum = (FehlerMeldungen._enum)_i64_FehlerCode;
                    // Cases are sorted by name; each maps a code to the resource string with the
                    // prefix FehlerMeldungen_, which is the same name that GetText for an enum
                    // builds with Prefix.
                    switch (ret_enum)
                    {
                        case FehlerMeldungen._enum.AntwortKannNichtDekodiertWerden: { retString = Properties.Resources.FehlerMeldungen_AntwortKannNichtDekodiertWerden; break; }
                        case FehlerMeldungen._enum.AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert: { retString = Properties.Resources.FehlerMeldungen_AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert; break; }
                        case FehlerMeldungen._enum.AufzeichnungsfehlerDatenzeiger: { retString = Properties.Resources.FehlerMeldungen_AufzeichnungsfehlerDatenzeiger; break; }
                        case FehlerMeldungen._enum.AufzeichnungsfehlerEEPROMFehler: { retString = Properties.Resources.FehlerMeldungen_AufzeichnungsfehlerEEPROMFehler; break; }
                        case FehlerMeldungen._enum.AufzeichnungsfehlerFehler6Systemneustart: { retString = Properties.Resources.FehlerMeldungen_AufzeichnungsfehlerFehler6Systemneustart; break; }
                        case FehlerMeldungen._enum.AufzeichnungsfehlerMarkierungDatenUngültig: { retString = Properties.Resources.FehlerMeldungen_AufzeichnungsfehlerMarkierungDatenUngültig; break; }
                        case FehlerMeldungen._enum.BatterieLeer: { retString = Properties.Resources.FehlerMeldungen_BatterieLeer; break; }
                        case FehlerMeldungen._enum.BerechnungNichtMöglich: { retString = Properties.Resources.FehlerMeldungen_BerechnungNichtMöglich; break; }
                        case FehlerMeldungen._enum.BreakZustandDetektiert: { retString = Properties.Resources.FehlerMeldungen_BreakZustandDetektiert; break; }
                        case FehlerMeldungen._enum.DatenAufzeichnungGestartet: { retString = Properties.Resources.FehlerMeldungen_DatenAufzeichnungGestartet; break; }
                        case FehlerMeldungen._enum.DatenAufzeichnungGestoppt: { retString = Properties.Resources.FehlerMeldungen_DatenAufzeichnungGestoppt; break; }
                        case FehlerMeldungen._enum.DatenNochNichtEingelesen: { retString = Properties.Resources.FehlerMeldungen_DatenNochNichtEingelesen; break; }
                        case FehlerMeldungen._enum.DatenUngültig: { retString = Properties.Resources.FehlerMeldungen_DatenUngültig; break; }
                        case FehlerMeldungen._enum.EBW240BreakOderUeberlastDetektiert: { retString = Properties.Resources.FehlerMeldungen_EBW240BreakOderUeberlastDetektiert; break; }
                        case FehlerMeldungen._enum.EchodatenNichtIdentisch: { retString = Properties.Resources.FehlerMeldungen_EchodatenNichtIdentisch; break; }
                        case FehlerMeldungen._enum.EchodatenUnvollstaendig: { retString = Properties.Resources.FehlerMeldungen_EchodatenUnvollstaendig; break; }
                        case FehlerMeldungen._enum.EEPROMChecksummeFalsch: { retString = Properties.Resources.FehlerMeldungen_EEPROMChecksummeFalsch; break; }
                        case FehlerMeldungen._enum.EingangsPufferUeberlaufAufgetreten: { retString = Properties.Resources.FehlerMeldungen_EingangsPufferUeberlaufAufgetreten; break; }
                        case FehlerMeldungen._enum.EmpfangeneDatenImGesperrtenWertebereich: { retString = Properties.Resources.FehlerMeldungen_EmpfangeneDatenImGesperrtenWertebereich; break; }
                        case FehlerMeldungen._enum.EsKonnteKeineVerbindungAufgebautWerden: { retString = Properties.Resources.FehlerMeldungen_EsKonnteKeineVerbindungAufgebautWerden; break; }
                        case FehlerMeldungen._enum.EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch: { retString = Properties.Resources.FehlerMeldungen_EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch; break; }
                        case FehlerMeldungen._enum.FehlerBeimEmpfangDerPasswortAnforderung: { retString = Properties.Resources.FehlerMeldungen_FehlerBeimEmpfangDerPasswortAnforderung; break; }
                        case FehlerMeldungen._enum.FehlerInStAndardparametern: { retString = Properties.Resources.FehlerMeldungen_FehlerInStAndardparametern; break; }
                        case FehlerMeldungen._enum.FrameFehlerDetektiert: { retString = Properties.Resources.FehlerMeldungen_FrameFehlerDetektiert; break; }
                        case FehlerMeldungen._enum.HardwarePortNichtVorhAnden: { retString = Properties.Resources.FehlerMeldungen_HardwarePortNichtVorhAnden; break; }
                        case FehlerMeldungen._enum.KannKeineWarteschlAngenEinrichten: { retString = Properties.Resources.FehlerMeldungen_KAnnKeineWarteschlAngenEinrichten; break; }
                        case FehlerMeldungen._enum.KeineDatenVorhanden: { retString = Properties.Resources.FehlerMeldungen_KeineDatenVorhanden; break; }
                        case FehlerMeldungen._enum.KeineEchodatenEmpfangen: { retString = Properties.Resources.FehlerMeldungen_KeineEchodatenEmpfangen; break; }
                        case FehlerMeldungen._enum.KeinSensor: { retString = Properties.Resources.FehlerMeldungen_KeinSensor; break; }
                        case FehlerMeldungen._enum.KonnteDCBNichtBilden: { retString = Properties.Resources.FehlerMeldungen_KonnteDCBNichtBilden; break; }
                        case FehlerMeldungen._enum.KonnteNachrichtNichtSenden: { retString = Properties.Resources.FehlerMeldungen_KonnteNachrichtNichtSenden; break; }
                        case FehlerMeldungen._enum.KonnteNachrichtNichtSendenCTSTimeout: { retString = Properties.Resources.FehlerMeldungen_KonnteNachrichtNichtSendenCTSTimeout; break; }
                        case FehlerMeldungen._enum.KonnteNachrichtNichtSendenCTSWechselt: { retString = Properties.Resources.FehlerMeldungen_KonnteNachrichtNichtSendenCTSWechselt; break; }
                        case FehlerMeldungen._enum.KonntePortNichtSchliessen: { retString = Properties.Resources.FehlerMeldungen_KonntePortNichtSchliessen; break; }
                        case FehlerMeldungen._enum.KonnteSchnittstelleNichtInitialisieren: { retString = Properties.Resources.FehlerMeldungen_KonnteSchnittstelleNichtInitialisieren; break; }
                        case FehlerMeldungen._enum.MehrAls20SensormoduleAnEinemEB3000Gefunden: { retString = Properties.Resources.FehlerMeldungen_MehrAls20SensormoduleAnEinemEB3000Gefunden; break; }
                        case FehlerMeldungen._enum.MehrAls240SensormoduleVorhAnden: { retString = Properties.Resources.FehlerMeldungen_MehrAls240SensormoduleVorhAnden; break; }
                        case FehlerMeldungen._enum.MessbereichÜberschritten: { retString = Properties.Resources.FehlerMeldungen_MessbereichÜberschritten; break; }
                        case FehlerMeldungen._enum.MessbereichUnterschritten: { retString = Properties.Resources.FehlerMeldungen_MessbereichUnterschritten; break; }
                        case FehlerMeldungen._enum.ModemAntwortetNicht: { retString = Properties.Resources.FehlerMeldungen_ModemAntwortetNicht; break; }
                        case FehlerMeldungen._enum.ModemAntwortFehlerhaft: { retString = Properties.Resources.FehlerMeldungen_ModemAntwortFehlerhaft; break; }
                        case FehlerMeldungen._enum.ModemFehlerBeiPassworteingabe: { retString = Properties.Resources.FehlerMeldungen_ModemFehlerBeiPassworteingabe; break; }
                        case FehlerMeldungen._enum.NegativeQuittungVomSensormodul: { retString = Properties.Resources.FehlerMeldungen_NegativeQuittungVomSensormodul; break; }
                        case FehlerMeldungen._enum.NichtUnterstuetzteBaudrate: { retString = Properties.Resources.FehlerMeldungen_NichtUnterstuetzteBaudrate; break; }
                        case FehlerMeldungen._enum.OK: { retString = Properties.Resources.FehlerMeldungen_OK; break; }
                        case FehlerMeldungen._enum.ParityFehlerDetektiert: { retString = Properties.Resources.FehlerMeldungen_ParityFehlerDetektiert; break; }
                        case FehlerMeldungen._enum.PassworteingabeWarFalsch: { retString = Properties.Resources.FehlerMeldungen_PassworteingabeWarFalsch; break; }
                        case FehlerMeldungen._enum.PasswortEingeben: { retString = Properties.Resources.FehlerMeldungen_PasswortEingeben; break; }
                        case FehlerMeldungen._enum.PegelwAndlerWirdNichtUnterstuetztOderIstUngueltig: { retString = Properties.Resources.FehlerMeldungen_PegelwAndlerWirdNichtUnterstuetztOderIstUngueltig; break; }
                        case FehlerMeldungen._enum.PegelwandlerUeberlastDetektiert: { retString = Properties.Resources.FehlerMeldungen_PegelwandlerUeberlastDetektiert; break; }
                        case FehlerMeldungen._enum.PortBereitsGeoeffnet: { retString = Properties.Resources.FehlerMeldungen_PortBereitsGeoeffnet; break; }
                        case FehlerMeldungen._enum.PortNichtBereit: { retString = Properties.Resources.FehlerMeldungen_PortNichtBereit; break; }
                        case FehlerMeldungen._enum.ProblemBeiVerbindungsaufbauMitMODEM: { retString = Properties.Resources.FehlerMeldungen_ProblemBeiVerbindungsaufbauMitMODEM; break; }
                        case FehlerMeldungen._enum.ProgrammBeendet: { retString = Properties.Resources.FehlerMeldungen_ProgrammBeendet; break; }
                        case FehlerMeldungen._enum.ProgrammGestartet: { retString = Properties.Resources.FehlerMeldungen_ProgrammGestartet; break; }
                        case FehlerMeldungen._enum.RueckgabewertIstFehlercode: { retString = Properties.Resources.FehlerMeldungen_RueckgabewertIstFehlercode; break; }
                        case FehlerMeldungen._enum.Systemfehler: { retString = Properties.Resources.FehlerMeldungen_Systemfehler; break; }
                        case FehlerMeldungen._enum.SysteminitialisierungFehlerhaft: { retString = Properties.Resources.FehlerMeldungen_SysteminitialisierungFehlerhaft; break; }
                        case FehlerMeldungen._enum.Testcode: { retString = Properties.Resources.FehlerMeldungen_Testcode; break; }
                        case FehlerMeldungen._enum.UebergebenerCodeUngueltig: { retString = Properties.Resources.FehlerMeldungen_UebergebenerCodeUngueltig; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerCRCCodeBeiEchodatenFalsch: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerCRCCodeBeiEchodatenFalsch; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerCRCFalsch: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerCRCFalsch; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerDezimalpunktinformationUngueltig: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerDezimalpunktinformationUngueltig; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerFalscheNachrichtenlaenge: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerFalscheNachrichtenlaenge; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerFFeldNichtKorrekt: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerFFeldNichtKorrekt; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerGesendeterUngleichEmpfangenerWertCRCOK: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerGesendeterUngleichEmpfangenerWertCRCOK; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerKontrollcodeF2NichtKorrekt: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerKontrollcodeF2NichtKorrekt; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerNachrichtenlaengenBitsNichtKorrekt: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerNachrichtenlaengenBitsNichtKorrekt; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerRueckgeleseneAdresseFalsch: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerRueckgeleseneAdresseFalsch; break; }
                        case FehlerMeldungen._enum.UebertragungsfehlerSensormodulAntwortetNicht: { retString = Properties.Resources.FehlerMeldungen_UebertragungsfehlerSensormodulAntwortetNicht; break; }
                        // Code -1 has its own case, which yields the same text as the default
                        // branch.
                        case FehlerMeldungen._enum.UnbekAnnterEASYBusFehlercode: { retString = Properties.Resources.FehlerMeldungen_UnbekAnnterEASYBusFehlercode; break; }
                        case FehlerMeldungen._enum.UnerwarteteAntwort: { retString = Properties.Resources.FehlerMeldungen_UnerwarteteAntwort; break; }
                        case FehlerMeldungen._enum.UngueltigeBytegroesse: { retString = Properties.Resources.FehlerMeldungen_UngueltigeBytegroesse; break; }
                        case FehlerMeldungen._enum.UngueltigeOderNichtUnterstuetztePortnummer: { retString = Properties.Resources.FehlerMeldungen_UngueltigeOderNichtUnterstuetztePortnummer; break; }
                        case FehlerMeldungen._enum.WertAusserhalbDesGueltigenBereichs: { retString = Properties.Resources.FehlerMeldungen_WertAusserhalbDesGueltigenBereichs; break; }
                        case FehlerMeldungen._enum.ZeichenPufferUeberlaufAufgetreten: { retString = Properties.Resources.FehlerMeldungen_ZeichenPufferUeberlaufAufgetreten; break; }
                        case FehlerMeldungen._enum.ZustandDerModemVerbindungKannNichtFestgestelltWerden: { retString = Properties.Resources.FehlerMeldungen_ZustandDerModemVerbindungKannNichtFestgestelltWerden; break; }
                        case FehlerMeldungen._enum.ZykluszeitWurdeNichtEingehalten: { retString = Properties.Resources.FehlerMeldungen_ZykluszeitWurdeNichtEingehalten; break; }
                        // Reached by the defined codes that have no case, 61, 62, 63 and 64, which
                        // therefore show the unknown-code text.
                        default: { retString = Properties.Resources.FehlerMeldungen_UnbekAnnterEASYBusFehlercode; break; }
                    }
                }
                // Always a resource string: the matched message, or the unknown-code text for
                // undefined and uncovered codes.
                return retString;
            }

            /// <summary>
            /// Liefert des FehlerTexteintrag-zugehörigen Enumerator.
            /// </summary>
            /// <param name="FehlerCode"></param>
            /// <returns></returns>
            public static string GetText(FehlerMeldungen._enum FehlerCode)
            {
                // Takes another route than the Int64 overload: it builds the key Prefix plus
                // member name, e.g. FehlerMeldungen_PortNichtBereit, and looks it up in the
                // Lokalisierung.Texte resources through the private GetString with its en-GB
                // retry, not in Properties.Resources. IsDefined matters because ToString of an
                // undefined value gives its digits, producing a key such as FehlerMeldungen_4711.
                if (Enum.IsDefined(typeof(FehlerMeldungen._enum), FehlerCode))
                {
                    // The key depends on the public, writable Prefix field, so assigning another
                    // prefix changes every key built here.
                    return Lokalisierung.GetString(Lokalisierung.FehlerMeldungen.Prefix + FehlerCode.ToString());
                }
                else
                {
                    // Undefined codes use the key FehlerMeldungen_UnbekAnnterEASYBusFehlercode,
                    // which also passes through the en-GB retry.
                    return Lokalisierung.GetString(Lokalisierung.FehlerMeldungen.Prefix + FehlerMeldungen._enum.UnbekAnnterEASYBusFehlercode.ToString());
                }
            }

            /// <summary>
            /// Gibt den Fehlerenumerierungswert für den übergebenen enum-Wert zurück.
            /// </summary>
            /// <param name="_i64_FehlerCode">Fehlercodewert</param>
            /// <returns></returns>
            public static FehlerMeldungen._enum GetEnum(Int64 _i64_FehlerCode)
            {
                // Same Int64 requirement for Enum.IsDefined as in GetText; defined codes such as
                // 1000 come back as their member.
                if (Enum.IsDefined(typeof(FehlerMeldungen._enum), _i64_FehlerCode))
                {
                    return (FehlerMeldungen._enum)_i64_FehlerCode;
                }
                else
                {
                    // Any other value, e.g. 48 or 4711, returns DatenNochNichtEingelesen, code
                    // 2001.
                    return FehlerMeldungen._enum.DatenNochNichtEingelesen;
                }
            }

            /// <summary>
            /// UnbekAnnterEASYBusFehlercode
            /// </summary>
            public static string UnbekAnnterEASYBusFehlercode { get { return Properties.Resources.FehlerMeldungen_UnbekAnnterEASYBusFehlercode; } }
            /// <summary>
            /// OK
            /// </summary>
            public static string OK { get { return Properties.Resources.Labels_OK; } }
            /// <summary>
            /// UngueltigeOderNichtUnterstuetztePortnummer
            /// </summary>
            public static string UngueltigeOderNichtUnterstuetztePortnummer { get { return Properties.Resources.FehlerMeldungen_UngueltigeOderNichtUnterstuetztePortnummer; } }
            /// <summary>
            /// PortBereitsGeoeffnet
            /// </summary>
            public static string PortBereitsGeoeffnet { get { return Properties.Resources.FehlerMeldungen_PortBereitsGeoeffnet; } }
            /// <summary>
            /// PortNichtBereit
            /// </summary>
            public static string PortNichtBereit { get { return Properties.Resources.FehlerMeldungen_PortNichtBereit; } }
            /// <summary>
            /// KannKeineWarteschlAngenEinrichten
            /// </summary>
            public static string KannKeineWarteschlAngenEinrichten { get { return Properties.Resources.FehlerMeldungen_KAnnKeineWarteschlAngenEinrichten; } }
            /// <summary>
            /// FehlerInStAndardparametern
            /// </summary>
            public static string FehlerInStAndardparametern { get { return Properties.Resources.FehlerMeldungen_FehlerInStAndardparametern; } }
            /// <summary>
            /// PegelwAndlerWirdNichtUnterstuetztOderIstUngueltig
            /// </summary>
            public static string PegelwAndlerWirdNichtUnterstuetztOderIstUngueltig { get { return Properties.Resources.FehlerMeldungen_PegelwAndlerWirdNichtUnterstuetztOderIstUngueltig; } }
            /// <summary>
            /// HardwarePortNichtVorhAnden
            /// </summary>
            public static string HardwarePortNichtVorhAnden { get { return Properties.Resources.FehlerMeldungen_HardwarePortNichtVorhAnden; } }
            /// <summary>
            /// UngueltigeBytegroesse
            /// </summary>
            public static string UngueltigeBytegroesse { get { return Properties.Resources.FehlerMeldungen_UngueltigeBytegroesse; } }
            /// <summary>
            /// NichtUnterstuetzteBaudrate
            /// </summary>
            public static string NichtUnterstuetzteBaudrate { get { return Properties.Resources.FehlerMeldungen_NichtUnterstuetzteBaudrate; } }
            /// <summary>
            /// BreakZustandDetektiert
            /// </summary>
            public static string BreakZustandDetektiert { get { return Properties.Resources.FehlerMeldungen_BreakZustandDetektiert; } }
            /// <summary>
            /// FrameFehlerDetektiert
            /// </summary>
            public static string FrameFehlerDetektiert { get { return Properties.Resources.FehlerMeldungen_FrameFehlerDetektiert; } }
            /// <summary>
            /// ZeichenPufferUeberlaufAufgetreten
            /// </summary>
            public static string ZeichenPufferUeberlaufAufgetreten { get { return Properties.Resources.FehlerMeldungen_ZeichenPufferUeberlaufAufgetreten; } }
            /// <summary>
            /// EingangsPufferUeberlaufAufgetreten
            /// </summary>
            public static string EingangsPufferUeberlaufAufgetreten { get { return Properties.Resources.FehlerMeldungen_EingangsPufferUeberlaufAufgetreten; } }
            /// <summary>
            /// ParityFehlerDetektiert
            /// </summary>
            public static string ParityFehlerDetektiert { get { return Properties.Resources.FehlerMeldungen_ParityFehlerDetektiert; } }
            /// <summary>
            /// KonnteDCBNichtBilden
            /// </summary>
            public static string KonnteDCBNichtBilden { get { return Properties.Resources.FehlerMeldungen_KonnteDCBNichtBilden; } }
            /// <summary>
            /// KonnteSchnittstelleNichtInitialisieren
            /// </summary>
            public static string KonnteSchnittstelleNichtInitialisieren { get { return Properties.Resources.FehlerMeldungen_KonnteSchnittstelleNichtInitialisieren; } }
            /// <summary>
            /// KonnteNachrichtNichtSenden
            /// </summary>
            public static string KonnteNachrichtNichtSenden { get { return Properties.Resources.FehlerMeldungen_KonnteNachrichtNichtSenden; } }
            /// <summary>
            /// UebertragungsfehlerSensormodulAntwortetNicht
            /// </summary>
            public static string UebertragungsfehlerSensormodulAntwortetNicht { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerSensormodulAntwortetNicht; } }
            /// <summary>
            /// UebertragungsfehlerFalscheNachrichtenlaenge
            /// </summary>
            public static string UebertragungsfehlerFalscheNachrichtenlaenge { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerFalscheNachrichtenlaenge; } }
            /// <summary>
            /// UebertragungsfehlerCRCFalsch
            /// </summary>
            public static string UebertragungsfehlerCRCFalsch { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerCRCFalsch; } }
            /// <summary>
            /// UebertragungsfehlerRueckgeleseneAdresseFalsch
            /// </summary>
            public static string UebertragungsfehlerRueckgeleseneAdresseFalsch { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerRueckgeleseneAdresseFalsch; } }
            /// <summary>
            /// KonntePortNichtSchliessen
            /// </summary>
            public static string KonntePortNichtSchliessen { get { return Properties.Resources.FehlerMeldungen_KonntePortNichtSchliessen; } }
            /// <summary>
            /// Testcode
            /// </summary>
            public static string Testcode { get { return Properties.Resources.FehlerMeldungen_Testcode; } }
            /// <summary>
            /// EchodatenNichtIdentisch
            /// </summary>
            public static string EchodatenNichtIdentisch { get { return Properties.Resources.FehlerMeldungen_EchodatenNichtIdentisch; } }
            /// <summary>
            /// UebergebenerCodeUngueltig
            /// </summary>
            public static string UebergebenerCodeUngueltig { get { return Properties.Resources.FehlerMeldungen_UebergebenerCodeUngueltig; } }
            /// <summary>
            /// UebertragungsfehlerDezimalpunktinformationUngueltig
            /// </summary>
            public static string UebertragungsfehlerDezimalpunktinformationUngueltig { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerDezimalpunktinformationUngueltig; } }
            /// <summary>
            /// UebertragungsfehlerFFeldNichtKorrekt
            /// </summary>
            public static string UebertragungsfehlerFFeldNichtKorrekt { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerFFeldNichtKorrekt; } }
            /// <summary>
            /// WertAusserhalbDesGueltigenBereichs
            /// </summary>
            public static string WertAusserhalbDesGueltigenBereichs { get { return Properties.Resources.FehlerMeldungen_WertAusserhalbDesGueltigenBereichs; } }
            /// <summary>
            /// KeineEchodatenEmpfangen
            /// </summary>
            public static string KeineEchodatenEmpfangen { get { return Properties.Resources.FehlerMeldungen_KeineEchodatenEmpfangen; } }
            /// <summary>
            /// EchodatenUnvollstaendig
            /// </summary>
            public static string EchodatenUnvollstaendig { get { return Properties.Resources.FehlerMeldungen_EchodatenUnvollstaendig; } }
            /// <summary>
            /// RueckgabewertIstFehlercode
            /// </summary>
            public static string RueckgabewertIstFehlercode { get { return Properties.Resources.FehlerMeldungen_RueckgabewertIstFehlercode; } }
            /// <summary>
            /// KonnteNachrichtNichtSendenCTSTimeout
            /// </summary>
            public static string KonnteNachrichtNichtSendenCTSTimeout { get { return Properties.Resources.FehlerMeldungen_KonnteNachrichtNichtSendenCTSTimeout; } }
            /// <summary>
            /// NegativeQuittungVomSensormodul
            /// </summary>
            public static string NegativeQuittungVomSensormodul { get { return Properties.Resources.FehlerMeldungen_NegativeQuittungVomSensormodul; } }
            /// <summary>
            /// UebertragungsfehlerKontrollcodeF2NichtKorrekt
            /// </summary>
            public static string UebertragungsfehlerKontrollcodeF2NichtKorrekt { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerKontrollcodeF2NichtKorrekt; } }
            /// <summary>
            /// UebertragungsfehlerNachrichtenlaengenBitsNichtKorrekt
            /// </summary>
            public static string UebertragungsfehlerNachrichtenlaengenBitsNichtKorrekt { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerNachrichtenlaengenBitsNichtKorrekt; } }
            /// <summary>
            /// EmpfangeneDatenImGesperrtenWertebereich
            /// </summary>
            public static string EmpfangeneDatenImGesperrtenWertebereich { get { return Properties.Resources.FehlerMeldungen_EmpfangeneDatenImGesperrtenWertebereich; } }
            /// <summary>
            /// UebertragungsfehlerCRCCodeBeiEchodatenFalsch
            /// </summary>
            public static string UebertragungsfehlerCRCCodeBeiEchodatenFalsch { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerCRCCodeBeiEchodatenFalsch; } }
            /// <summary>
            /// KonnteNachrichtNichtSendenCTSWechselt
            /// </summary>
            public static string KonnteNachrichtNichtSendenCTSWechselt { get { return Properties.Resources.FehlerMeldungen_KonnteNachrichtNichtSendenCTSWechselt; } }
            /// <summary>
            /// UebertragungsfehlerGesendeterUngleichEmpfangenerWertCRCOK
            /// </summary>
            public static string UebertragungsfehlerGesendeterUngleichEmpfangenerWertCRCOK { get { return Properties.Resources.FehlerMeldungen_UebertragungsfehlerGesendeterUngleichEmpfangenerWertCRCOK; } }
            /// <summary>
            /// MehrAls240SensormoduleVorhAnden
            /// </summary>
            public static string MehrAls240SensormoduleVorhAnden { get { return Properties.Resources.FehlerMeldungen_MehrAls240SensormoduleVorhAnden; } }
            /// <summary>
            /// AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert
            /// </summary>
            public static string AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert { get { return Properties.Resources.FehlerMeldungen_AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert; } }
            /// <summary>
            /// SysteminitialisierungFehlerhaft
            /// </summary>
            public static string SysteminitialisierungFehlerhaft { get { return Properties.Resources.FehlerMeldungen_SysteminitialisierungFehlerhaft; } }
            /// <summary>
            /// UnerwarteteAntwort
            /// </summary>
            public static string UnerwarteteAntwort { get { return Properties.Resources.FehlerMeldungen_UnerwarteteAntwort; } }
            /// <summary>
            /// MehrAls20SensormoduleAnEinemEB3000Gefunden
            /// </summary>
            public static string MehrAls20SensormoduleAnEinemEB3000Gefunden { get { return Properties.Resources.FehlerMeldungen_MehrAls20SensormoduleAnEinemEB3000Gefunden; } }
            /// <summary>
            /// ModemAntwortetNicht
            /// </summary>
            public static string ModemAntwortetNicht { get { return Properties.Resources.FehlerMeldungen_ModemAntwortetNicht; } }
            /// <summary>
            /// ModemAntwortFehlerhaft
            /// </summary>
            public static string ModemAntwortFehlerhaft { get { return Properties.Resources.FehlerMeldungen_ModemAntwortFehlerhaft; } }
            /// <summary>
            /// EsKonnteKeineVerbindungAufgebautWerden
            /// </summary>
            public static string EsKonnteKeineVerbindungAufgebautWerden { get { return Properties.Resources.FehlerMeldungen_EsKonnteKeineVerbindungAufgebautWerden; } }
            /// <summary>
            /// EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch
            /// </summary>
            public static string EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch { get { return Properties.Resources.FehlerMeldungen_EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch; } }
            /// <summary>
            /// ZustandDerModemVerbindungKannNichtFestgestelltWerden
            /// </summary>
            public static string ZustandDerModemVerbindungKannNichtFestgestelltWerden { get { return Properties.Resources.FehlerMeldungen_ZustandDerModemVerbindungKannNichtFestgestelltWerden; } }
            /// <summary>
            /// FehlerBeimEmpfangDerPasswortAnforderung
            /// </summary>
            public static string FehlerBeimEmpfangDerPasswortAnforderung { get { return Properties.Resources.FehlerMeldungen_FehlerBeimEmpfangDerPasswortAnforderung; } }
            /// <summary>
            /// PasswortEingeben
            /// </summary>
            public static string PasswortEingeben { get { return Properties.Resources.FehlerMeldungen_PasswortEingeben; } }
            /// <summary>
            /// ModemFehlerBeiPassworteingabe
            /// </summary>
            public static string ModemFehlerBeiPassworteingabe { get { return Properties.Resources.FehlerMeldungen_ModemFehlerBeiPassworteingabe; } }
            /// <summary>
            /// PassworteingabeWarFalsch
            /// </summary>
            public static string PassworteingabeWarFalsch { get { return Properties.Resources.FehlerMeldungen_PassworteingabeWarFalsch; } }
            /// <summary>
            /// ProblemBeiVerbindungsaufbauMitMODEM
            /// </summary>
            public static string ProblemBeiVerbindungsaufbauMitMODEM { get { return Properties.Resources.FehlerMeldungen_ProblemBeiVerbindungsaufbauMitMODEM; } }
            /// <summary>
            /// AntwortKannNichtDekodiertWerden
            /// </summary>
            public static string AntwortKannNichtDekodiertWerden { get { return Properties.Resources.FehlerMeldungen_AntwortKannNichtDekodiertWerden; } }
            /// <summary>
            /// ZugriffAufSchnittstelleVerweigert
            /// </summary>
            public static string ZugriffAufSchnittstelleVerweigert { get { return Properties.Resources.Labels_ZugriffVerweigert; } }
            /// <summary>
            /// EBW240BreakOderUeberlastDetektiert
            /// </summary>
            public static string EBW240BreakOderUeberlastDetektiert { get { return Properties.Resources.FehlerMeldungen_EBW240BreakOderUeberlastDetektiert; } }
            /// <summary>
            /// PegelwandlerUeberlastDetektiert
            /// </summary>
            public static string PegelwandlerUeberlastDetektiert { get { return Properties.Resources.FehlerMeldungen_PegelwandlerUeberlastDetektiert; } }
            /// <summary>
            /// DatenAufzeichnungGestartet
            /// </summary>
            public static string DatenAufzeichnungGestartet { get { return Properties.Resources.FehlerMeldungen_DatenAufzeichnungGestartet; } }
            /// <summary>
            /// DatenAufzeichnungGestoppt
            /// </summary>
            public static string DatenAufzeichnungGestoppt { get { return Properties.Resources.FehlerMeldungen_DatenAufzeichnungGestoppt; } }
            /// <summary>
            /// ProgrammGestartet
            /// </summary>
            public static string ProgrammGestartet { get { return Properties.Resources.FehlerMeldungen_ProgrammGestartet; } }
            /// <summary>
            /// ProgrammBeendet
            /// </summary>
            public static string ProgrammBeendet { get { return Properties.Resources.FehlerMeldungen_ProgrammBeendet; } }
            /// <summary>
            /// KeineDatenVorhanden
            /// </summary>
            public static string KeineDatenVorhanden { get { return Properties.Resources.FehlerMeldungen_KeineDatenVorhanden; } }
            /// <summary>
            /// DatenNochNichtEingelesen
            /// </summary>
            public static string DatenNochNichtEingelesen { get { return Properties.Resources.FehlerMeldungen_DatenNochNichtEingelesen; } }
            /// <summary>
            /// ZykluszeitWurdeNichtEingehalten
            /// </summary>
            public static string ZykluszeitWurdeNichtEingehalten { get { return Properties.Resources.FehlerMeldungen_ZykluszeitWurdeNichtEingehalten; } }
            /// <summary>
            /// MessbereichÜberschritten
            /// </summary>
            public static string MessbereichÜberschritten { get { return Properties.Resources.FehlerMeldungen_MessbereichÜberschritten; } }
            /// <summary>
            /// MessbereichUnterschritten
            /// </summary>
            public static string MessbereichUnterschritten { get { return Properties.Resources.FehlerMeldungen_MessbereichUnterschritten; } }
            /// <summary>
            /// BerechnungNichtMöglich
            /// </summary>
            public static string BerechnungNichtMöglich { get { return Properties.Resources.FehlerMeldungen_BerechnungNichtMöglich; } }
            /// <summary>
            /// Systemfehler
            /// </summary>
            public static string Systemfehler { get { return Properties.Resources.FehlerMeldungen_Systemfehler; } }
            /// <summary>
            /// BatterieLeer
            /// </summary>
            public static string BatterieLeer { get { return Properties.Resources.FehlerMeldungen_BatterieLeer; } }
            /// <summary>
            /// KeinSensor
            /// </summary>
            public static string KeinSensor { get { return Properties.Resources.FehlerMeldungen_KeinSensor; } }
            /// <summary>
            /// AufzeichnungsfehlerEEPROMFehler
            /// </summary>
            public static string AufzeichnungsfehlerEEPROMFehler { get { return Properties.Resources.FehlerMeldungen_AufzeichnungsfehlerEEPROMFehler; } }
            /// <summary>
            /// EEPROMChecksummeFalsch
            /// </summary>
            public static string EEPROMChecksummeFalsch { get { return Properties.Resources.FehlerMeldungen_EEPROMChecksummeFalsch; } }
            /// <summary>
            /// AufzeichnungsfehlerFehler6Systemneustart
            /// </summary>
            public static string AufzeichnungsfehlerFehler6Systemneustart { get { return Properties.Resources.FehlerMeldungen_AufzeichnungsfehlerFehler6Systemneustart; } }
            /// <summary>
            /// AufzeichnungsfehlerDatenzeiger
            /// </summary>
            public static string AufzeichnungsfehlerDatenzeiger { get { return Properties.Resources.FehlerMeldungen_AufzeichnungsfehlerDatenzeiger; } }
            /// <summary>
            /// AufzeichnungsfehlerMarkierungDatenUngültig
            /// </summary>
            public static string AufzeichnungsfehlerMarkierungDatenUngültig { get { return Properties.Resources.FehlerMeldungen_AufzeichnungsfehlerMarkierungDatenUngültig; } }
            /// <summary>
            /// DatenUngültig
            /// </summary>
            public static string DatenUngültig { get { return Properties.Resources.FehlerMeldungen_DatenUngültig; } }
        }

        
        /// <summary>
        /// Zustandsnummern der Systemzustände
        /// </summary>
        public static class SystemStatus
        {
            /// <summary>
            /// Mögliche Statuscodes aus dem EM-Bus Protokoll.
            /// </summary>
            public enum _enum : int
            {
                #region Alarm
                /// <summary>
                /// Maximaler-Grenzwert wurde überschritten
                /// </summary>
                MaxAlarm = 1,
                 /// <summary>
                /// Minimaler-Grenzwert wurde unterschritten
                /// </summary>
                MinAlarm = 2,
                /// <summary>
                /// Darstellbarer Bereich überschritten
                /// </summary>
                DarstellbarerBereichUeberschritten = 4,
                /// <summary>
                /// Darstellbarer Bereich unterschritten
                /// </summary>
                DarstellbarerBereichUnterschritten = 8,
                /// <summary>
                /// Messbereich überschritten
                /// </summary>
                MessbereichUeberschritten = 0x100,
                /// <summary>
                /// Messbereich unterschritten
                /// </summary>
                MessbereichUnterschritten = 0x200,
                /// <summary>
                /// Sensorfehler
                /// </summary>
                Sensorfehler = 0x400,
                /// <summary>
                /// Systemfehler
                /// </summary>
                Systemfehler = 0x1000,
                /// <summary>
                /// Berechnung Nicht möglich
                /// </summary>
                BerechnungNichtMöglich = 0x2000,
                /// <summary>
                /// Low-Batt-Warnung
                /// </summary>
                LowBat = 0x8000
                #endregion

            }



            /// <summary>
            /// gibt den zusammengesetzten SystemstatusString zurück
            /// </summary>
            /// <param name="in_i64_StatusCode"></param>
            /// <returns></returns>
            static public string GetText(long in_i64_StatusCode)
            {
                // Code 0 has no flag set and returns the OK label; all other codes are decoded bit
                // by bit.
                if (0 == in_i64_StatusCode)
                {
                    // Returned before any bit test, so 0 never produces an empty string.
                    return Properties.Resources.Labels_OK;
                }
                else
                {
                    // Each set bit appends a separator plus its text; the leading separator of the
                    // first entry is cut off at the end.
                    string tmpStr = "";
                    // MinAlarm (0x2) is tested before MaxAlarm (0x1), so code 0x3 lists the
                    // minimum alarm first; the remaining flags follow in rising bit order.
                    if (0 < ((in_i64_StatusCode) & 0x2)) { tmpStr += " | " + Properties.Resources.StatusTexte_MinAlarm; }
                    if (0 < ((in_i64_StatusCode) & 0x1)) { tmpStr += " | " + Properties.Resources.StatusTexte_MaxAlarm; }
                    if (0 < ((in_i64_StatusCode) & 0x4)) { tmpStr += " | " + Properties.Resources.StatusTexte_DarstellbarerBereichUeberschritten; }
                    if (0 < ((in_i64_StatusCode) & 0x8)) { tmpStr += " | " + Properties.Resources.StatusTexte_DarstellbarerBereichUnterschritten; }
                    // The measuring-range flags sit at 0x100 and 0x200, apart from the
                    // display-range flags at 0x4 and 0x8.
                    if (0 < ((in_i64_StatusCode) & 0x100)) { tmpStr += " | " + Properties.Resources.StatusTexte_MessbereichUeberschritten; }
                    if (0 < ((in_i64_StatusCode) & 0x200)) { tmpStr += " | " + Properties.Resources.StatusTexte_MessbereichUnterschritten; }
                    if (0 < ((in_i64_StatusCode) & 0x400)) { tmpStr += " | " + Properties.Resources.StatusTexte_Sensorfehler; }
                    if (0 < ((in_i64_StatusCode) & 0x1000)) { tmpStr += " | " + Properties.Resources.StatusTexte_Systemfehler; }
                    if (0 < ((in_i64_StatusCode) & 0x2000)) { tmpStr += " | " + Properties.Resources.StatusTexte_BerechnungNichtMöglich; }
                    // Bits not tested, e.g. 0x10, 0x800 or 0x4000, add nothing: code 0x10 alone
                    // leaves tmpStr empty and the method returns an empty string rather than OK. A
                    // negative code has its high bits set and lists every flag tested here.
                    if (0 < ((in_i64_StatusCode) & 0x8000)) { tmpStr += " | " + Properties.Resources.StatusTexte_LowBat; }

                    // Trace for 0x8001: tmpStr becomes separator, MaxAlarm text, separator, LowBat
                    // text; Remove(0, 3) drops the first three-character separator, leaving the
                    // MaxAlarm text, a separator and the LowBat text. The length check keeps
                    // Remove from throwing on an empty string.
                    if (3 <= tmpStr.Length)
                    {
                        return tmpStr.Remove(0, 3);
                    }
                    return tmpStr;
                }

            }

            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string MinAlarm { get { return Properties.Resources.StatusTexte_MinAlarm; } }
             /// <summary>
             /// Status im Klartext
             /// </summary>
            static public string MaxAlarm { get { return Properties.Resources.StatusTexte_MaxAlarm; } }
            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string DarstellbarerBereichUeberschritten { get { return Properties.Resources.StatusTexte_DarstellbarerBereichUeberschritten; } }
            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string DarstellbarerBereichUnterschritten { get { return Properties.Resources.StatusTexte_DarstellbarerBereichUnterschritten; } }
            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string MessbereichUeberschritten { get { return Properties.Resources.StatusTexte_MessbereichUeberschritten; } }
            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string MessbereichUnterschritten { get { return Properties.Resources.StatusTexte_MessbereichUnterschritten; } }
            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string Sensorfehler { get { return Properties.Resources.StatusTexte_Sensorfehler; } }
            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string Systemfehler { get { return Properties.Resources.StatusTexte_Systemfehler; } }
            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string BerechnungNichtMöglich { get { return Properties.Resources.StatusTexte_BerechnungNichtMöglich; } }
            /// <summary>
            /// Status im Klartext
            /// </summary>
            static public string LowBat { get { return Properties.Resources.StatusTexte_LowBat; } }


            /// <summary>
            /// Für den Zugrif auf den Enum
            /// </summary>
            static public string Prefix = "StatusTexte_";
            

            /// <summary>
            /// String Array mit den Namen der Systemzustände
            /// </summary>
            public static string[] priv_str_Arr = new string[]{  SystemStatus._enum.MinAlarm.ToString(), 
                                                                    SystemStatus._enum.MaxAlarm.ToString(), 
                                                                    SystemStatus._enum.DarstellbarerBereichUeberschritten.ToString(),
                                                                    SystemStatus._enum.DarstellbarerBereichUnterschritten.ToString(), 
                                                                    SystemStatus._enum.MessbereichUeberschritten.ToString(),
                                                                    SystemStatus._enum.MessbereichUnterschritten.ToString(),
                                                                    SystemStatus._enum.Sensorfehler.ToString(),
                                                                    SystemStatus._enum.Systemfehler.ToString(),
                                                                    SystemStatus._enum.BerechnungNichtMöglich.ToString(),
                                                                    SystemStatus._enum.LowBat.ToString()
            }; 
        }

        

    }

}
