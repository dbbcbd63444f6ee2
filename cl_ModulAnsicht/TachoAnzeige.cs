/*
 * Draws a round gauge for the last measurement of the module set through ModuleTag: a grey 270°
 * arc, red arcs below MinAlarm and above MaxAlarm, the scale ends as text, a needle and the
 * formatted value with its unit. Setting ModuleTag moves the subscription to
 * evh_LastMeasuringChanged from the old tag to the new one. That event, like the setter, only
 * invalidates the control, so all drawing happens in OnPaint, which reads ModuleProperties afresh
 * at paint time. OnPaint gets the scale range from GetScale and turns values into arc positions
 * with Angle; Dispose removes the subscription.
 */
namespace cl_ModulAnsicht
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// Zeigerinstrument (Tacho) des letzten Messwerts eines Moduls. Die Skala reicht über den
    /// Anzeigebereich des Moduls (sonst über die Alarmgrenzen, sonst 0 bis 100); die Alarmbereiche sind
    /// farbig markiert. Neu gezeichnet wird bei jedem neuen Messwert (evh_LastMeasuringChanged).
    /// </summary>
    public class TachoAnzeige : UserControl
    {
        /// <summary>
        /// Marker that the code compares ModuleProperties limits against with exact equality; a
        /// limit equal to it counts as absent.
        /// </summary>
        private const double NichtGesetzt = -999999.999999;

        private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag priv_Tag;

        public TachoAnzeige()
        {
            // ResizeRedraw is needed because every size and position in OnPaint is derived from
            // ClientSize; double buffering keeps the frequent repaints from flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            this.Name = "TachoAnzeige";
        }

        public string XMLPathAndFileName { get; set; }

        /// <summary>
        /// Sprache der Einheit unter dem Wert.
        /// </summary>
        public EASYBUSCommands.Sprache SystemLanguage { get; set; }

        /// <summary>
        /// Modul der Anzeige; ein null-Wert wird ignoriert.
        /// </summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleTag
        {
            get { return this.priv_Tag; }
            set
            {
                // A null value cannot clear the tag, so once a tag is set the control always has
                // one.
                if ((value == null) || (value == this.priv_Tag))
                {
                    return;
                }
                if (this.priv_Tag != null)
                {
                    // Unsubscribing from the previous module stops its measurements from
                    // repainting this control.
                    this.priv_Tag.ModuleProperties.evh_LastMeasuringChanged -= new EventHandler(this.ModuleProperties_evh_LastMeasuringChanged);
                }
                this.priv_Tag = value;
                this.priv_Tag.ModuleProperties.evh_LastMeasuringChanged += new EventHandler(this.ModuleProperties_evh_LastMeasuringChanged);
                this.Invalidate();
            }
        }

        private void ModuleProperties_evh_LastMeasuringChanged(object sender, EventArgs e)
        {
            // Only requests a repaint; OnPaint reads the new value itself.
            this.Invalidate();
        }

        /// <summary>
        /// Falls back from the display range to the alarm limits and then to 0..100. A range is
        /// used only when both ends are set and Max &gt; Min, so Angle never divides by zero.
        /// Example: display range unset, MinAlarm 10, MaxAlarm 50 gives 10..50. Needs priv_Tag to
        /// be non-null, which OnPaint checks.
        /// </summary>
        private void GetScale(out double out_dbl_Min, out double out_dbl_Max)
        {
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag.cl_ModuleProperties mp = this.priv_Tag.ModuleProperties;
            out_dbl_Min = 0;
            out_dbl_Max = 100;
            if ((mp.MinDisplayRange != NichtGesetzt) && (mp.MaxDisplayRange != NichtGesetzt) && (mp.MaxDisplayRange > mp.MinDisplayRange))
            {
                out_dbl_Min = mp.MinDisplayRange;
                out_dbl_Max = mp.MaxDisplayRange;
            }
            else if ((mp.MinAlarm != NichtGesetzt) && (mp.MaxAlarm != NichtGesetzt) && (mp.MaxAlarm > mp.MinAlarm))
            {
                out_dbl_Min = mp.MinAlarm;
                out_dbl_Max = mp.MaxAlarm;
            }
        }

        /// <summary>
        /// Winkel (Grad, im Uhrzeigersinn ab 3 Uhr) eines Werts auf der Skala von 135° bis 405°.
        /// </summary>
        private static float Angle(double param_dbl_Value, double param_dbl_Min, double param_dbl_Max)
        {
            // The fraction is clamped to 0..1, so values outside the scale pin the needle to an
            // end. Example: scale 0..100, value 25 gives 0.25 and 135 + 67.5 = 202.5°, which is
            // lower left of straight up.
            double dbl_Anteil = Math.Max(0, Math.Min(1, (param_dbl_Value - param_dbl_Min) / (param_dbl_Max - param_dbl_Min)));
            return (float)(135 + (270 * dbl_Anteil));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.priv_Tag == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag.cl_ModuleProperties mp = this.priv_Tag.ModuleProperties;
            double dbl_Min, dbl_Max;
            this.GetScale(out dbl_Min, out dbl_Max);
            // Diameter is the shorter side minus a 20-pixel margin, but never below 20. Example:
            // 200×150 gives 130.
            int i32_Durchmesser = Math.Max(20, Math.Min(this.ClientSize.Width, this.ClientSize.Height) - 20);
            Rectangle rect = new Rectangle((this.ClientSize.Width - i32_Durchmesser) / 2, (this.ClientSize.Height - i32_Durchmesser) / 2, i32_Durchmesser, i32_Durchmesser);
            PointF pnt_Mitte = new PointF(rect.X + (rect.Width / 2f), rect.Y + (rect.Height / 2f));

            using (Pen pen_Skala = new Pen(Color.DarkGray, 6))
            {
                g.DrawArc(pen_Skala, rect, 135, 270);
            }
            // When GetScale took the alarm limits as the scale, MinAlarm maps to 135 and MaxAlarm
            // to 405, so neither red arc is drawn.
            if ((mp.MinAlarm != NichtGesetzt) && (mp.MaxAlarm != NichtGesetzt))
            {
                using (Pen pen_Alarm = new Pen(Color.Red, 6))
                {
                    float sng_MinAlarm = Angle(mp.MinAlarm, dbl_Min, dbl_Max);
                    float sng_MaxAlarm = Angle(mp.MaxAlarm, dbl_Min, dbl_Max);
                    if (sng_MinAlarm > 135)
                    {
                        g.DrawArc(pen_Alarm, rect, 135, sng_MinAlarm - 135);
                    }
                    if (sng_MaxAlarm < 405)
                    {
                        g.DrawArc(pen_Alarm, rect, sng_MaxAlarm, 405 - sng_MaxAlarm);
                    }
                }
            }
            g.DrawString(dbl_Min.ToString(), this.Font, Brushes.Black, rect.Left, rect.Bottom - this.Font.Height);
            SizeF sz_Max = g.MeasureString(dbl_Max.ToString(), this.Font);
            g.DrawString(dbl_Max.ToString(), this.Font, Brushes.Black, rect.Right - sz_Max.Width, rect.Bottom - this.Font.Height);

            // A value counts only with error code 0 and a timestamp past year 1. The default
            // DateTime has year 1, so a module that never delivered shows no needle and "----".
            bool b_Gueltig = (mp.Last_i32_ErrorCode == 0) && (mp.Last_dt_TimeOfValue.Year > 1);
            if (b_Gueltig)
            {
                // GDI+ has Y pointing down, so cos and sin of this angle run clockwise from 3
                // o'clock, the same as DrawArc. The needle length of 0.42 × diameter stays inside
                // the arc, whose radius is 0.5 × diameter.
                double dbl_Winkel = Angle(mp.Last_dbl_MeasuringValue, dbl_Min, dbl_Max) * Math.PI / 180;
                float sng_Laenge = i32_Durchmesser * 0.42f;
                using (Pen pen_Zeiger = new Pen(Color.Black, 3))
                {
                    g.DrawLine(pen_Zeiger, pnt_Mitte, new PointF(pnt_Mitte.X + (float)(Math.Cos(dbl_Winkel) * sng_Laenge), pnt_Mitte.Y + (float)(Math.Sin(dbl_Winkel) * sng_Laenge)));
                }
            }
            g.FillEllipse(Brushes.Black, pnt_Mitte.X - 5, pnt_Mitte.Y - 5, 10, 10);

            string str_Wert = b_Gueltig ? EASYBUSFunctions.Conversions.GetMeasuringValueAsString(mp.Last_dbl_MeasuringValue, mp.AnzeigeDecimalPointPosition) : "----";
            str_Wert += " " + EASYBUSFunctions.Functions.GetUnitString(mp.AnzeigeMessEinheit, this.SystemLanguage);
            // The font height scales with the gauge, at least 8 pixels. The text sits centred a
            // fifth of the diameter below the hub.
            using (Font fnt_Wert = new Font(this.Font.FontFamily, Math.Max(8f, i32_Durchmesser / 12f), FontStyle.Bold, GraphicsUnit.Pixel))
            {
                SizeF sz_Wert = g.MeasureString(str_Wert, fnt_Wert);
                g.DrawString(str_Wert, fnt_Wert, Brushes.Black, pnt_Mitte.X - (sz_Wert.Width / 2), pnt_Mitte.Y + (i32_Durchmesser / 5f));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (this.priv_Tag != null)
            {
                // Removes the handler so the module's event no longer refers to this disposed
                // control.
                this.priv_Tag.ModuleProperties.evh_LastMeasuringChanged -= new EventHandler(this.ModuleProperties_evh_LastMeasuringChanged);
            }
            base.Dispose(disposing);
        }
    }
}
