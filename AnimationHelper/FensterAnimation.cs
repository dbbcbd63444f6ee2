/*
 * Plays a Win32 window animation on a Windows Forms control. The one public method turns three
 * caller-facing enums (show or hide, effect, direction) into a single AnimateWindow flag word,
 * using one switch per enum. It then passes that word and the duration to user32 for the control's
 * native handle. No state is kept between calls.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AnimationHelper
{
    public class FensterAnimation
    {
        #region Constructors

        #endregion

        #region Externe APIs

        /// <summary>
        /// Imported from user32; it takes the window handle, the duration in milliseconds and the
        /// combined flag bits, and returns nonzero on success.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int AnimateWindow(IntPtr hwand, int dwTime, int dwFlags);
        #endregion

        #region Endpunkte

        #endregion

        #region Konstanten

        /// <summary>
        /// Each AW_ entry is a distinct single bit, so adding several of them in Animiere gives the
        /// same value as OR-ing them.
        /// </summary>
        private enum Konstanten
        {
            AW_HIDE = 0x00010000,
            AW_ACTIVATE = 0x00020000,
            AW_BLEND = 0x00080000,
            AW_CENTER = 0x00000010,
            AW_SLIDE = 0x00040000,
            AW_HOR_POSITIVE = 0x00000001,
            AW_HOR_NEGATIVE = 0x00000002,
            AW_VER_POSITIVE = 0x00000004,
            AW_VER_NEGATIVE = 0x00000008,
            WM_PAINT = 0x000F
        }

        #endregion

        #region Delegaten

        #endregion

        #region Methoden

        #region Öffentliche

        /// <summary>
        /// The control must not be null, because its Handle is read; reading Handle also creates
        /// the native window if it does not exist yet. Example: Einblenden, Schieben, SO gives
        /// 0x20000 + 0x40000 + 0x4 + 0x1 = 0x60005.
        /// </summary>
        public static void Animiere(Control param_Control, FensterAnimationsArt param_AnimationsArt, FensterAnimatsionsEffekt param_AnimationsEffekt, FensterAnimationsRichtung param_AnimationsRichtung, int param_i32_ZeitDauer)
        {
            int FlagsMethode = 0;

            // Any value other than Einblenden, including an undefined cast value, hides the
            // window.
            switch (param_AnimationsArt)
            {
                case FensterAnimationsArt.Einblenden:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_ACTIVATE;
                    break;

                default:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_HIDE;
                    break;
            }

            switch (param_AnimationsEffekt)
            {
                case FensterAnimatsionsEffekt.Schieben:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_SLIDE;
                    break;

                case FensterAnimatsionsEffekt.ZurMitteRollen:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_CENTER;
                    break;

                // Adds no effect bit, so AnimateWindow uses its default roll animation in the
                // chosen direction.
                case FensterAnimatsionsEffekt.ZurSeiteRollen:

                    break;

                // Dimmen and any unlisted value fade the window through AW_BLEND.
                default:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_BLEND;
                    break;
            }

            // N maps to vertical negative (upward), S to vertical positive, O to horizontal
            // positive (rightward) and W to horizontal negative; each diagonal adds one bit from
            // each axis.
            switch (param_AnimationsRichtung)
            {
                case FensterAnimationsRichtung.N:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_VER_NEGATIVE;
                    break;

                case FensterAnimationsRichtung.NO:
                    FlagsMethode = FlagsMethode
                                          + (int)Konstanten.AW_VER_NEGATIVE
                                          + (int)Konstanten.AW_HOR_POSITIVE;
                    break;

                case FensterAnimationsRichtung.NW:
                    FlagsMethode = FlagsMethode
                                            + (int)Konstanten.AW_VER_NEGATIVE
                                            + (int)Konstanten.AW_HOR_NEGATIVE;
                    break;

                case FensterAnimationsRichtung.O:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_HOR_POSITIVE;
                    break;

                case FensterAnimationsRichtung.S:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_VER_POSITIVE;
                    break;

                case FensterAnimationsRichtung.SO:
                    FlagsMethode = FlagsMethode
                                          + (int)Konstanten.AW_VER_POSITIVE
                                          + (int)Konstanten.AW_HOR_POSITIVE;
                    break;

                case FensterAnimationsRichtung.SW:
                    FlagsMethode = FlagsMethode
                                          + (int)Konstanten.AW_VER_POSITIVE
                                          + (int)Konstanten.AW_HOR_NEGATIVE;
                    break;

                // W and any unlisted value animate toward the left.
                default:
                    FlagsMethode = FlagsMethode + (int)Konstanten.AW_HOR_NEGATIVE;
                    break;
            }

            // The duration is passed through unchanged, so zero or a negative value is left for
            // AnimateWindow to handle.
            AnimateWindow(param_Control.Handle, param_i32_ZeitDauer, FlagsMethode);
            Marshal.GetLastWin32Error();

        }

        #endregion

        #region Private

        #endregion
        #endregion

        #region Eigenschaften

        #region Enums
        /// <summary>
        /// Decides whether the control is shown and activated, or hidden.
        /// </summary>
        public enum FensterAnimationsArt
        {
            Einblenden = 0,
            Ausblenden = 1
        }

        /// <summary>
        /// Selects one effect bit, or none in the case of ZurSeiteRollen.
        /// </summary>
        public enum FensterAnimatsionsEffekt
        {
            Dimmen = 0,
            ZurSeiteRollen = 1,
            ZurMitteRollen = 2,
            Schieben = 3
        }

        /// <summary>
        /// Compass directions in which O stands for east, so NO and SO are the north-east and
        /// south-east diagonals.
        /// </summary>
        public enum FensterAnimationsRichtung
        {
            N = 0,
            NO = 1,
            O = 2,
            SO = 3,
            S = 4,
            SW = 5,
            W = 6,
            NW = 7
        }
        #endregion

        #region Eigenschaftsfelder

        #endregion
        #endregion
    }

}
