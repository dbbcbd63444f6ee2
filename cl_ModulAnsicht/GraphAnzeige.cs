namespace cl_ModulAnsicht
{
    using NeedfulThings;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Runtime;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using XML_Helper;
    using C1.Win.C1Chart;
    using EASYBUSFunctions;
    using Label = C1.Win.C1Chart.Label;
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// Steuerelement zur grafischen Darstellung der Messwerte eines Moduls
    /// </summary>
    public class GraphAnzeige : UserControl
    {
        #region Private_Members
        private bool b_MinAndMaxWasSetByUser;
        private bool b_UpdatingAxis;
        private bool b_ZoomAction;
        private int priv_i32_MinimumUpdateInterval = 1000;
        private int priv_i32_TimerUpdateInterval = 1000;
        private bool priv_b_AllowUpdating = true;
        private string priv_XMLPathAndFileName;
        private EASYBUSCommands.Sprache priv_SystemLanguage;
        private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag priv_Tag = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();
        private TimeSpan ts_TimeDifferenceToLastAddedValue = new TimeSpan(0);
        private TimeSpan ts_TimeWhenUpdateIsNeeded = new TimeSpan(0);
        private ChartDataSeries ds = new ChartDataSeries();
        public Int16 DezimalPunktPosition;
        public bool Initializing;
        bool priv_b_UpdateGraphAxis = true;
        bool b_UpdateMinAndMaxValue = true;
        bool priv_b_UpdateGraphArea = true;
        Color KurvenFarbeMarkiert = Color.BlueViolet;
        Color MarkerFarbeMarkiert = Color.DarkGreen;
        private string privstrDataBaseName;
        private Timer tmr_ValueUpdate;
        private bool priv_b_TableUpdateNeeded;
        private bool b_InteractionPerformed;
        private DateTime dt_TimeWhenValueWasAdded;
        private TimeSpan _ts_HalfQueryTime;
        private bool b_Toggle = true;
        #endregion

        public void UnregisterEvents()
        {
            if (this.priv_Tag != null)
            {
                this.priv_Tag.ModuleProperties.evh_LastMeasuringChanged -= new EventHandler(this.ModuleProperties_evh_LastMeasuringChanged);
            }
            this.tmr_ValueUpdate.Tick -= new EventHandler(this.tmr_TableUpdate_Tick);
            this.tmr_ErrorTimer.Tick -= new EventHandler(this.tmr_ErrorTimer_Tick);
        }

        #region XML- und SpracheDeklaration

        public string XMLPathAndFileName
        {
            get
            {
                if (this.priv_XMLPathAndFileName == null)
                {
                    return (SystemInfo.CurrentDirectory + @"\XML\HauptMenü.XML");
                }
                else
                {
                    return (this.priv_XMLPathAndFileName);
                }
            }
            set
            {
                this.priv_XMLPathAndFileName = value;
                if (this.b_Initialized)
                {
                    this.NameStaticLabels();
                }
            }
        }

        public EASYBUSCommands.Sprache SystemLanguage
        {
            get
            {
                return (this.priv_SystemLanguage);
            }
            set
            {
                this.priv_SystemLanguage = value;
                if (this.b_Initialized)
                {
                    this.NameStaticLabels();
                }
            }
        }
        #endregion

        /// <summary>
        /// Datenbank, in der die Kommentare der Messpunkte stehen; beim Setzen bekommt sie die Spalte DataLabel.
        /// </summary>
        public string DataBaseName
        {
            get
            {
                return (this.privstrDataBaseName);
            }
            set
            {
                this.privstrDataBaseName = value;
                this.AddCommentColumnToDatabase(value);
            }
        }

        #region MDIChildWindowsIsAcitvated

        private event EventHandler evh_MDIChildWasAcitvated;

        private event EventHandler evh_MDIChildWasDeactivated;

        private bool priv_b_MDIChildWindowsIsActivated;

        public bool MDIChildWindowsIsAcitvated
        {
            get
            {
                return (this.priv_b_MDIChildWindowsIsActivated);
            }
            set
            {
                if (this.priv_b_MDIChildWindowsIsActivated != value)
                {
                    this.priv_b_MDIChildWindowsIsActivated = value;
                    if (this.priv_b_MDIChildWindowsIsActivated)
                    {
                        NeedfulThings.Functions.RaiseEvent(this.evh_MDIChildWasAcitvated, new object[] { true });
                    }
                    else
                    {
                        NeedfulThings.Functions.RaiseEvent(this.evh_MDIChildWasDeactivated, new object[] { true });
                    }
                }
            }
        }


        #endregion

        #region UpdateTimer
        /// <summary>
        /// Timer der regelmässig die Anzeige updated
        /// </summary>
        private System.Windows.Forms.Timer UpdateTimer;

        private int priv_i32_OldTimerUpdateInterval = 0;

        /// <summary>
        /// Returns the Updateinterval of the UpdateTimer in ms
        /// </summary>
        public int TimerUpdateInterval
        {
            get
            {
                int i32_TimerUpdateIntervall = priv_i32_MinimumUpdateInterval;

                try
                {
                    if (this.c1c_Graph.DataSource == null)
                    {
                        // A live chart refreshes 500 ms before the module's next cycle; a chart
                        // bound to a data set refreshes every 250 ms. Example: a 2000 ms cycle
                        // gives 1500 ms. A result of 0 or less falls back to 1000 ms.
                        i32_TimerUpdateIntervall = Convert.ToInt32(this.ModuleTag.ModuleProperties.CycleTime) - 500;
                    }
                    else
                    {
                        i32_TimerUpdateIntervall = 250;
                    }

                    if (i32_TimerUpdateIntervall <= 0)
                    {
                        i32_TimerUpdateIntervall = 1000;
                    }

                    // While the window is not the active MDI child, the stored slower interval is
                    // used, as long as it is not below the minimum.
                    if ((this.MDIChildWindowsIsAcitvated == false) && (priv_i32_TimerUpdateInterval >= priv_i32_MinimumUpdateInterval))
                    {
                        return (this.priv_i32_TimerUpdateInterval);
                    }

                }
                catch (Exception EVal)
                {
                    System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                    string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                    ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);
                }

                return (i32_TimerUpdateIntervall);
            }
            set
            {
                if (value > 0)
                {
                    // Intervals are capped at 45 s. While the window is active, the value is only
                    // remembered and is applied when the window is deactivated.
                    if (value > 45000)
                    {
                        value = 45000;
                    }

                    if (this.MDIChildWindowsIsAcitvated == false)
                    {
                        if (this.priv_i32_TimerUpdateInterval != value)
                        {
                            this.priv_i32_TimerUpdateInterval = value;
                        }
                    }
                    else
                    {
                        if (this.priv_i32_OldTimerUpdateInterval != value)
                        {
                            this.priv_i32_OldTimerUpdateInterval = value;
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Called when [UpdateTimer_Tick].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            Timer tmr = sender as Timer;
            // The handler detaches itself before changing the interval and reattaches afterwards,
            // so a tick that arrives while the interval is being reset cannot run this handler a
            // second time.
            tmr.Tick -= new EventHandler(this.UpdateTimer_Tick);

            tmr.Interval = this.TimerUpdateInterval;

            if (this.Visible == true)
            {
                this.AllowUpdating = true;
            }

            tmr.Tick += new EventHandler(this.UpdateTimer_Tick);
        }



        #endregion

        #region AllowUpdating
        /// <summary>
        /// Schaltet das Neuzeichnen der Grafik ein (EndUpdate) bzw. aus (BeginUpdate)
        /// </summary>
        /// <value><c>true</c> if allow updating; otherwise, <c>false</c>.</value>
        private bool AllowUpdating
        {
            get
            {
                return this.priv_b_AllowUpdating;
            }
            set
            {
                if (this.priv_b_AllowUpdating != value)
                {
                    this.priv_b_AllowUpdating = value;

                    if (this.priv_b_AllowUpdating == true)
                    {
                        this.c1c_Graph.EndUpdate();
                    }
                    else
                    {
                        this.c1c_Graph.BeginUpdate();
                    }
                }
            }
        }

        #endregion

        #region ModuleTagZuweißung
        /// <summary>
        /// ModuleTag, welche zur Anzeigt verwendet wird
        /// </summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleTag
        {
            get
            {
                return (priv_Tag);
            }
            set
            {
                try
                {
                    if (value != null)
                    {
                        if (priv_Tag != null)
                        {
                            this.priv_Tag.ModuleProperties.evh_LastMeasuringChanged -= new EventHandler(this.ModuleProperties_evh_LastMeasuringChanged);
                        }

                        this.priv_Tag = value;
                        this.priv_Tag.ModuleProperties.evh_LastMeasuringChanged += new EventHandler(this.ModuleProperties_evh_LastMeasuringChanged);
                        this.UpdateAfterChangingModuleTag();

                    }
                }
                catch (Exception EVal)
                {
                    System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                    string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                    ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);

                }
            }
        }

        private void ModuleProperties_evh_LastMeasuringChanged(object sender, EventArgs e)
        {
            this.priv_b_TableUpdateNeeded = true;
        }

        /// <summary>
        /// Fügt zyklisch den letzten Messwert des Moduls hinzu
        /// </summary>
        private void tmr_TableUpdate_Tick(object sender, EventArgs e)
        {
            // The handler is unhooked for the whole tick so that AddValue, which pumps messages
            // through Application.DoEvents, cannot re-enter it. It is hooked again at the end.
            this.tmr_ValueUpdate.Tick -= new EventHandler(this.tmr_TableUpdate_Tick);
            if ((this.priv_Tag != null) && (this.priv_Tag.ModuleProperties != null))
            {
                DateTime dt_LastValue = this.priv_Tag.ModuleProperties.Last_dt_TimeOfValue;
                // The year check skips the default timestamp a module reports before its first
                // measurement. Together with the flag set by evh_LastMeasuringChanged, only a real
                // new reading is plotted.
                if ((dt_LastValue.Year >= DateTime.UtcNow.Year) && (this.priv_b_TableUpdateNeeded == true))
                {
                    this.AddValue(this.priv_Tag.ModuleProperties.Last_dt_TimeOfValue, this.priv_Tag.ModuleProperties.Last_dbl_MeasuringValue,
                        this.priv_Tag.ModuleProperties.Last_i32_ErrorCode, this.priv_Tag.ModuleProperties.Last_i32_SystemStatus);
                }
            }
            int i32_Interval = 0;
            try
            {
                if (this.c1c_Graph.DataSource == null)
                {
                    i32_Interval = Convert.ToInt32(this.priv_Tag.ModuleProperties.CycleTime / 2d);
                }
                else
                {
                    i32_Interval = 250;
                }
            }
            catch
            {
            }
            // The poll runs at half the module cycle time, but never faster than every 333 ms.
            // Example: a 500 ms cycle gives 250, which is raised to 333; a 2000 ms cycle gives
            // 1000.
            if (i32_Interval < 333)
            {
                i32_Interval = 333;
            }
            this.tmr_ValueUpdate.Interval = i32_Interval;
            this.tmr_ValueUpdate.Tick += new EventHandler(this.tmr_TableUpdate_Tick);
        }

        private void UpdateAfterChangingModuleTag()
        {
            if ((this.c1c_Graph.DataSource == null) && (this.ModuleTag != null) && (this.b_Initialized == true))
            {
                this._ts_HalfQueryTime = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(this.ModuleTag.ModuleProperties.CycleTime / 2d));
                string str_AchsenText = EASYBUSFunctions.Functions.GetMeasurmentString(this.priv_Tag.ModuleProperties.AnzeigeMessArt, this.priv_SystemLanguage);
                str_AchsenText = str_AchsenText + " [" + EASYBUSFunctions.Functions.GetUnitString(this.priv_Tag.ModuleProperties.AnzeigeMessEinheit, this.priv_SystemLanguage) + "]";
                this.c1c_Graph.ChartArea.AxisY.Text = str_AchsenText;

                string str_Messeinheit = EASYBUSFunctions.Functions.GetMeasurmentString(this.ModuleTag.ModuleProperties.AnzeigeMessArt, this.SystemLanguage);
                string str_MesseinheitenName = EASYBUSFunctions.Functions.GetUnitString(this.ModuleTag.ModuleProperties.AnzeigeMessEinheit, this.SystemLanguage);
                string str_IDNummer = EASYBUSFunctions.Conversions.GetIDNumberAsString((int)this.ModuleTag.ModuleProperties.IDNumber);
                if (this.ModuleTag.ModuleProperties.ModuleName != "")
                {
                    str_IDNummer += " " + this.ModuleTag.ModuleProperties.ModuleName;
                }
                this.ds.Label = str_IDNummer + "\r\n" + str_Messeinheit + "[" + str_MesseinheitenName + "]";

                if (this.priv_Tag.ModuleProperties.Last_dt_TimeOfValue.Year >= 2)
                {
                    this.AddValue(this.priv_Tag.ModuleProperties.Last_dt_TimeOfValue, this.priv_Tag.ModuleProperties.Last_dbl_MeasuringValue,
                        this.priv_Tag.ModuleProperties.Last_i32_ErrorCode, this.priv_Tag.ModuleProperties.Last_i32_SystemStatus);
                }
                if ((this.priv_Tag.ModuleProperties.MinAlarm != -999999.999999) && (this.priv_Tag.ModuleProperties.MaxAlarm != -999999.999999))
                {
                    this.AddMinMaxAlarm(this.priv_Tag.ModuleProperties.MinAlarm, this.priv_Tag.ModuleProperties.MaxAlarm);
                    this.UpdateAlarmZones();
                }
                this.b_UpdateGraphAxis = true;
                this.b_UpdateMinAndMaxValue = true;
                this.Refresh();
                this.Update();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Fügt einen Messwert zur Kurve hinzu und passt die Achsen an
        /// </summary>
        private void AddValue(DateTime param_dt_Zeit, double param_dbl_FloatValue, int param_i32_FehlerCode, int param_i32_SystemStatus)
        {
            int i32_MaxPoints = 5000;
            int i32_MaxRemovedPoints = 10;
            this.c1c_Graph.BeginUpdate();
            this.c1c_Graph.SuspendLayout();
            // Asks the runtime for 15 MB of headroom before points are added. The constructor
            // throws InsufficientMemoryException if that much memory is not likely to be
            // available.
            MemoryFailPoint mfp_Memory = null;
            try
            {
                mfp_Memory = new MemoryFailPoint(15);
            }
            catch (NotImplementedException)
            {
                // Mono kennt MemoryFailPoint nicht; dort entfällt die Prüfung.
            }
            try
            {
                try
                {
                    if (this.ds.Tag == null)
                    {
                        this.ds.Tag = this.priv_Tag;
                    }
                    bool b_AddValue = true;
                    try
                    {
                        // A timestamp equal to or older than the last plotted point is dropped,
                        // which keeps X strictly increasing. On an empty series the index is -1,
                        // the lookup throws, and the empty catch lets the first point through.
                        if ((DateTime)this.ds.X[this.ds.X.Length - 1] == param_dt_Zeit)
                        {
                            b_AddValue = false;
                        }
                        else if ((Convert.ToDateTime(this.ds.X[this.ds.X.Length - 1]) - param_dt_Zeit).TotalMinutes > 0)
                        {
                            b_AddValue = false;
                        }
                    }
                    catch
                    {
                    }
                    if (b_AddValue == true)
                    {
                        // The very first point is written twice, the copy 5 ms earlier, so the
                        // series starts with a two-point segment that the chart can draw as a
                        // line.
                        if (this.ds.Y.Length == 0)
                        {
                            this.ds.X.Add(param_dt_Zeit.AddMilliseconds(-5));
                            if ((param_dbl_FloatValue != -999999.999999) && (param_i32_FehlerCode >= 0))
                            {
                                this.ds.Y.Add(param_dbl_FloatValue);
                            }
                            else
                            {
                                this.ds.Y.Add(-999999.999999);
                            }
                        }
                        this.ds.X.Add(param_dt_Zeit);
                        // An invalid reading or a negative error code is stored as -999999.999999.
                        // InitializeComponents registers that value as the chart's hole value, so
                        // it leaves a gap in the line instead of a spike.
                        if ((param_dbl_FloatValue != -999999.999999) && (param_i32_FehlerCode >= 0))
                        {
                            this.ds.Y.Add(param_dbl_FloatValue);
                        }
                        else
                        {
                            this.ds.Y.Add(-999999.999999);
                        }

                        int i32_RemovedPoints = 0;
                        bool b_PointsRemoved = false;
                        // Once the series holds 5000 points, the oldest are removed from the
                        // front, at most 11 per call. The cap keeps one call short, and later
                        // calls keep trimming until the count is below the limit.
                        while (i32_MaxPoints <= this.ds.PointData.Length)
                        {
                            this.ds.PointData.RemoveAt(0);
                            b_PointsRemoved = true;
                            i32_RemovedPoints++;
                            if (i32_MaxRemovedPoints < i32_RemovedPoints)
                            {
                                break;
                            }
                        }
                        // Removing leading points shifts every point index. Labels at index 0 or
                        // below are removed here so that none stays attached to a point that no
                        // longer exists.
                        if ((b_PointsRemoved == true) && (this.c1c_Graph.ChartLabels.LabelsCollection.Count > 0))
                        {
                            List<Label> lst_RemoveLabels = new List<Label>();
                            foreach (Label lbl in this.c1c_Graph.ChartLabels.LabelsCollection)
                            {
                                if ((lbl != null) && (lbl.AttachMethodData.PointIndex <= 0))
                                {
                                    lst_RemoveLabels.Add(lbl);
                                }
                            }
                            if (lst_RemoveLabels.Count > 0)
                            {
                                foreach (Label lbl in lst_RemoveLabels)
                                {
                                    this.c1c_Graph.ChartLabels.LabelsCollection.Remove(lbl);
                                }
                            }
                            lst_RemoveLabels.Clear();
                        }

                        // These defaults are used only when the module has neither a display range
                        // nor alarm limits. They give a range of 970 (-120 to 850).
                        double dbl_Range = 970;
                        double dbl_Min = -120;
                        double dbl_Max = 850;
                        Int16 i16_DecimalPoint = 1;
                        // The Y range is recomputed only while the Y axis is not zoomed (scrollbar
                        // scale at least 1). When it is zoomed, the current axis limits are kept.
                        if (this.c1c_Graph.ChartArea.AxisY.ScrollBar.Scale >= 1)
                        {
                            if (this.ModuleTag != null)
                            {
                                i16_DecimalPoint = this.ModuleTag.ModuleProperties.AnzeigeDecimalPointPosition;
                            }
                            try
                            {
                                // The display range takes precedence over the alarm limits, and
                                // -999999.999999 marks a limit as not set. If reading the
                                // properties throws, the series' own min and max are used.
                                if ((this.ModuleTag.ModuleProperties.MaxDisplayRange != -999999.999999) && (this.ModuleTag.ModuleProperties.MinDisplayRange != -999999.999999))
                                {
                                    dbl_Min = Math.Round(this.ModuleTag.ModuleProperties.MinDisplayRange, i16_DecimalPoint);
                                    dbl_Max = Math.Round(this.ModuleTag.ModuleProperties.MaxDisplayRange, i16_DecimalPoint);
                                }
                                else if ((this.ModuleTag.ModuleProperties.MinAlarm != -999999.999999) && (this.ModuleTag.ModuleProperties.MaxAlarm != -999999.999999))
                                {
                                    dbl_Min = Math.Round(this.ModuleTag.ModuleProperties.MinAlarm, i16_DecimalPoint);
                                    dbl_Max = Math.Round(this.ModuleTag.ModuleProperties.MaxAlarm, i16_DecimalPoint);
                                }
                            }
                            catch
                            {
                                try
                                {
                                    dbl_Min = this.ds.MinY;
                                    dbl_Max = this.ds.MaxY;
                                }
                                catch
                                {
                                }
                            }
                            // The range is the sum of the absolute limits, so it equals the span
                            // only when Min is at or below 0 and Max is at or above 0. Example:
                            // -120 and 850 give 970.
                            dbl_Range = Math.Abs(dbl_Min) + Math.Abs(dbl_Max);
                            if (param_i32_FehlerCode >= 0)
                            {
                                // A reading outside the current axis widens the range by the
                                // distance to the exceeded limit. Example: Max 850 and value 900
                                // give a range of 970 + 50 = 1020 and a new Max of 900.
                                if ((param_dbl_FloatValue > this.c1c_Graph.ChartArea.AxisY.Max) || (param_dbl_FloatValue < this.c1c_Graph.ChartArea.AxisY.Min))
                                {
                                    if (param_dbl_FloatValue > this.c1c_Graph.ChartArea.AxisY.Max)
                                    {
                                        dbl_Range += Math.Abs(Math.Abs(param_dbl_FloatValue) - Math.Abs(dbl_Max));
                                        dbl_Max = param_dbl_FloatValue;
                                    }
                                    else
                                    {
                                        dbl_Range += Math.Abs(Math.Abs(dbl_Min) - Math.Abs(param_dbl_FloatValue));
                                        dbl_Min = param_dbl_FloatValue;
                                    }
                                }
                            }
                            if (this.b_MinAndMaxWasSetByUser == false)
                            {
                                // A tenth of the range is added as padding on each side. Example:
                                // range 970 with limits -120 and 850 gives an axis from -217 to
                                // 947. A range the user set in the scaling dialog is left
                                // untouched.
                                this.c1c_Graph.ChartArea.AxisY.SetMinMax(dbl_Min - Math.Abs(dbl_Range / 10), dbl_Max + Math.Abs(dbl_Range / 10));
                                this.c1c_Graph.ChartArea.AxisY.ScrollBar.Min = this.c1c_Graph.ChartArea.AxisY.Min;
                                this.c1c_Graph.ChartArea.AxisY.ScrollBar.Max = this.c1c_Graph.ChartArea.AxisY.Max;
                            }
                        }
                        else
                        {
                            dbl_Min = this.c1c_Graph.ChartArea.AxisY.Min;
                            dbl_Max = this.c1c_Graph.ChartArea.AxisY.Max;
                        }

                        // The X window is 5 s before the first point to 5 s after the last. If
                        // reading the series throws, the ±15 s window around the new timestamp
                        // remains.
                        double dbl_XMin = param_dt_Zeit.AddSeconds(-15).ToOADate();
                        double dbl_XMax = param_dt_Zeit.AddSeconds(15).ToOADate();
                        try
                        {
                            dbl_XMin = ((DateTime)this.ds.X[0]).AddSeconds(-5).ToOADate();
                            dbl_XMax = ((DateTime)this.ds.X[this.ds.X.Length - 1]).AddSeconds(5).ToOADate();
                        }
                        catch
                        {
                        }
                        this.dt_TimeWhenValueWasAdded = DateTime.UtcNow;
                        Application.DoEvents();

                        // The axis-refresh threshold is ten module cycles, capped at 10 s.
                        // Example: a 500 ms cycle gives 5000 ms; a 2000 ms cycle gives 10000 ms.
                        int i32_UpdateTime = (int)this.ModuleTag.ModuleProperties.CycleTime;
                        if (i32_UpdateTime * 10 >= 10000)
                        {
                            i32_UpdateTime = 10000;
                        }
                        else
                        {
                            i32_UpdateTime *= 10;
                        }
                        this.ts_TimeWhenUpdateIsNeeded = new TimeSpan(0, 0, 0, 0, i32_UpdateTime);
                        // Both times are taken right after each other, so this difference is close
                        // to zero right after a value is added. c1c_Graph_ChartChanged compares it
                        // against the threshold above.
                        this.ts_TimeDifferenceToLastAddedValue = DateTime.UtcNow - this.dt_TimeWhenValueWasAdded;
                        if ((this.b_MinAndMaxWasSetByUser == false) || (this.c1c_Graph.DataSource == null))
                        {
                            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Min = dbl_XMin;
                            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Max = dbl_XMax;
                        }
                    }
                    this.b_UpdateGraphAxis = true;
                    this.UpdateAlarmZones();
                }
                catch (InsufficientMemoryException)
                {
                    // If the memory check fails, all points are discarded so the chart can start
                    // again with an empty series.
                    this.ds.PointData.Clear();
                }
                catch (Exception EVal)
                {
                    System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                    string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                    ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);
                }
            }
            finally
            {
                // Setting AllowUpdating to false calls BeginUpdate only when the flag was true
                // before. The EndUpdate below pairs with the BeginUpdate at the start of the
                // method.
                this.AllowUpdating = false;
            }
            if (mfp_Memory != null)
            {
                mfp_Memory.Dispose();
            }
            // Layout and drawing are resumed only after the memory reservation is released.
            this.c1c_Graph.ResumeLayout();
            this.c1c_Graph.EndUpdate();
        }

        /// <summary>
        /// Legt die Alarmzonen für Min- und Max-Alarm an
        /// </summary>
        public void AddMinMaxAlarm(double param_dbl_MinAlarm, double param_dbl_MaxAlarm)
        {
            if ((param_dbl_MinAlarm != -999999.999999) && (param_dbl_MaxAlarm != -999999.999999))
            {
                AlarmZonesCollection azc_Zones = this.c1c_Graph.ChartArea.PlotArea.AlarmZones;
                // Existing zones are cleared first, so calling this again replaces the two zones
                // instead of adding more.
                azc_Zones.Clear();
                AlarmZone az_Zone = azc_Zones.AddNewZone();
                az_Zone.BackColor = Color.FromArgb(100, Color.LightBlue);
                az_Zone.Shape = AlarmZoneShapeEnum.Rectangle;
                az_Zone.Name = "MinAlarm";
                // The MinAlarm zone covers everything below the lower limit, and its lower edge is
                // set later in UpdateAlarmZones. The MaxAlarm zone covers everything above the
                // upper limit.
                az_Zone.UpperExtent = param_dbl_MinAlarm;
                az_Zone.Visible = true;

                az_Zone = azc_Zones.AddNewZone();
                az_Zone.BackColor = Color.FromArgb(100, Color.LightSalmon);
                az_Zone.Shape = AlarmZoneShapeEnum.Rectangle;
                az_Zone.Name = "MaxAlarm";
                az_Zone.LowerExtent = param_dbl_MaxAlarm;
                az_Zone.Visible = true;
                this.UpdateAlarmZones();
            }
        }

        /// <summary>
        /// Passt die Ausdehnung der Alarmzonen an die Achsen an
        /// </summary>
        private void UpdateAlarmZones()
        {
            if ((this.c1c_Graph.ChartArea.PlotArea.AlarmZones != null) && (this.c1c_Graph.ChartArea.PlotArea.AlarmZones.Count > 0))
            {
                // The zones are looked up by the names given in AddMinMaxAlarm, so both "MinAlarm"
                // and "MaxAlarm" must exist whenever the collection is not empty.
                AlarmZone az_MinAlarm = this.c1c_Graph.ChartArea.PlotArea.AlarmZones["MinAlarm"];
                // Each zone reaches 100 units beyond the current axis limits, so it still fills
                // the plot area after small pans or zooms without being recalculated.
                az_MinAlarm.NearExtent = this.c1c_Graph.ChartArea.AxisX.Min - 100;
                az_MinAlarm.FarExtent = this.c1c_Graph.ChartArea.AxisX.Max + 100;
                az_MinAlarm.LowerExtent = this.c1c_Graph.ChartArea.AxisY.Min - 100;

                AlarmZone az_MaxAlarm = this.c1c_Graph.ChartArea.PlotArea.AlarmZones["MaxAlarm"];
                az_MaxAlarm.NearExtent = this.c1c_Graph.ChartArea.AxisX.Min - 100;
                az_MaxAlarm.FarExtent = this.c1c_Graph.ChartArea.AxisX.Max + 100;
                az_MaxAlarm.UpperExtent = this.c1c_Graph.ChartArea.AxisY.Max + 100;
            }
        }

        private bool b_UpdateGraphAxis
        {
            get
            {
                return (this.priv_b_UpdateGraphAxis);
            }
            set
            {
                this.priv_b_UpdateGraphAxis = value;
            }
        }


        private C1Chart c1c_Graph;

        private Style LabelStyle;
        private ValueLabel vl_XCursor;
        private ValueLabel vl_YCursor;
        private ValueLabel vl_Y1Cursor;

        private bool b_Initialized = false;
        private ContextMenuStrip cms_GraphContextMenue;
        private ToolStripMenuItem tsmi_DropDownMenu_Zoom;
        private ToolStripMenuItem tsmi_DropDownMenuItem_Zoom_Undo;
        private ToolStripMenuItem tsmi_DropDownMenuItem_Zoom_Auswahl;
        private ToolStripMenuItem tsmi_DropDownMenuItem_Zoom_Y;
        private ToolStripMenuItem tsmi_DropDownMenuItem_Zoom_Y2;
        private ToolStripMenuItem tsmi_DropDownMenu_Scale;
        private ToolStripMenuItem tsmi_DropDownMenuItem_Zoom_MausRadZoom;
        private ToolStripMenuItem tsmi_DropDownMenuItem_Zoom_MausRadZoom_X;
        private ToolStripMenuItem tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y;
        private ToolStripMenuItem tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2;
        private ToolStripMenuItem tsmi_DropDownMenuItem_DataLabel;
        private ToolStripMenuItem tsmi_DropDownMenuItem_DataLabel_Add;
        private ToolStripMenuItem tsmi_DropDownMenuItem_DataLabel_Remove;
        private ToolStripMenuItem tsmi_DropDownMenuItem_DataLabel_Rename;
        private ToolStripMenuItem tsmi_DropDownMenuItem_PrintChart;
        private ModulAnsicht.GraphLayoutSelector gls_GraphLayoutSeletor;
        private DateTime priv_dt_GraphUpdateTime;


        #region Fehlerdarstellung
        bool b_Error = false;
        Timer tmr_ErrorTimer;
        private void tmr_ErrorTimer_Tick(object sender, EventArgs e)
        {
            tmr_ErrorTimer.Tick -= new EventHandler(this.tmr_ErrorTimer_Tick);
            if (b_Error == true)
            {
                b_Toggle = !b_Toggle;
                if (b_Toggle == true)
                {
                    c1c_Graph.ChartArea.PlotArea.BackColor = Color.Purple;
                    c1c_Graph.BackColor = Color.Purple;
                }
                else
                {
                    c1c_Graph.ChartArea.PlotArea.BackColor = Color.Red;
                    c1c_Graph.BackColor = Color.Red;
                }

            }
            else
            {
                if (c1c_Graph.ChartArea.PlotArea.BackColor != Color.FromKnownColor(KnownColor.White))
                {
                    c1c_Graph.ChartArea.PlotArea.BackColor = Color.FromKnownColor(KnownColor.White);
                    c1c_Graph.BackColor = Color.FromKnownColor(KnownColor.Control);

                }
            }
            tmr_ErrorTimer.Tick += new EventHandler(this.tmr_ErrorTimer_Tick);
        }
        public bool Error
        {
            set
            {
                this.b_Error = value;
            }
        }

        #endregion






        #region Grafikanzeige
        public void ChangeDiagrammStyle(bool param_ShowGridlines, bool param_ShowSymbols)
        {
            this.ChangeDiagrammStyle(param_ShowGridlines, Color.LightGray, param_ShowSymbols, Color.LightGreen);
        }

        public void ChangeDiagrammStyle(bool param_ShowGridlines, Color param_GridColor, bool param_ShowSymbols, Color param_SymbolColor)
        {


            if (param_ShowGridlines == true)
            {
                this.c1c_Graph.ChartArea.AxisY.GridMajor.Visible = true;
                this.c1c_Graph.ChartArea.AxisY.GridMajor.Color = param_GridColor;
                this.c1c_Graph.ChartArea.AxisY2.GridMajor.Visible = true;
                this.c1c_Graph.ChartArea.AxisY2.GridMajor.Color = param_GridColor;
                this.c1c_Graph.ChartArea.AxisX.GridMajor.Visible = true;
                this.c1c_Graph.ChartArea.AxisX.GridMajor.Color = param_GridColor;
            }
            else
            {
                this.c1c_Graph.ChartArea.AxisY.GridMajor.Visible = false;
                this.c1c_Graph.ChartArea.AxisY2.GridMajor.Visible = false;
                this.c1c_Graph.ChartArea.AxisX.GridMajor.Visible = false;
            }

            if (param_ShowSymbols == true)
            {
                foreach (ChartDataSeries cds in this.c1c_Graph.ChartGroups[0].ChartData.SeriesList)
                {
                    cds.SymbolStyle.Shape = SymbolShapeEnum.Circle;
                    cds.SymbolStyle.Color = param_SymbolColor;
                }
                foreach (ChartDataSeries cds in this.c1c_Graph.ChartGroups[1].ChartData.SeriesList)
                {
                    cds.SymbolStyle.Shape = SymbolShapeEnum.Circle;
                    cds.SymbolStyle.Color = param_SymbolColor;
                }
            }
            else
            {
                foreach (ChartDataSeries cds in this.c1c_Graph.ChartGroups[0].ChartData.SeriesList)
                {
                    cds.SymbolStyle.Shape = SymbolShapeEnum.None;
                }
                foreach (ChartDataSeries cds in this.c1c_Graph.ChartGroups[1].ChartData.SeriesList)
                {
                    cds.SymbolStyle.Shape = SymbolShapeEnum.None;
                }
            }
            this.AllowUpdating = true;
        }

        public bool IsLegendVisible
        {
            get
            {
                return (c1c_Graph.Legend.Visible);
            }
        }

        public void ShowLegendInformation(bool param_b_TrueOrFalse)
        {
            this.c1c_Graph.Legend.Visible = param_b_TrueOrFalse;
            this.AllowUpdating = true;
        }

        public void AddAndCenterCursor()
        {
            this.CenterXCrosshair(this.c1c_Graph.ChartArea.AxisX);
            this.vl_XCursor.Appearance = ValueLabelAppearanceEnum.Normal;
            this.vl_YCursor.Appearance = ValueLabelAppearanceEnum.Normal;
            this.vl_Y1Cursor.Appearance = ValueLabelAppearanceEnum.Normal;
            this.AllowUpdating = true;
        }


        #endregion

        public GraphAnzeige(string instrDataBaseName)
        {
            Initializing = true;
            InitializeComponent();

            privstrDataBaseName = instrDataBaseName;

            AddCommentColumnToDatabase(privstrDataBaseName);

            priv_dt_GraphUpdateTime = System.DateTime.UtcNow;

            Application.Idle += new EventHandler(this.Application_Idle);

            //Wg Locking Probleme wird ein neuer Timer initialisiert wird bei letztem Wert Hinzufügen und zyklisch aufgerufen
            this.tmr_ValueUpdate = new System.Windows.Forms.Timer();
            this.tmr_ValueUpdate.Interval = 500;
            this.tmr_ValueUpdate.Tick += new EventHandler(this.tmr_TableUpdate_Tick);
            this.tmr_ValueUpdate.Start();
        }

        protected override void Dispose(bool disposing)
        {
            // Clean-up runs only on the UI thread, because timers and chart events belong to that
            // thread.
            if (this.InvokeRequired == false)
            {
                this.Visible = false;

                if (this.tmr_ErrorTimer != null)
                {
                    this.tmr_ErrorTimer.Stop();
                    this.tmr_ErrorTimer.Tick -= new EventHandler(this.tmr_ErrorTimer_Tick);
                    this.tmr_ErrorTimer.Dispose();
                }

                if (this.tmr_ValueUpdate != null)
                {
                    this.tmr_ValueUpdate.Stop();
                    this.tmr_ValueUpdate.Tick -= new EventHandler(this.tmr_TableUpdate_Tick);
                    this.tmr_ValueUpdate.Dispose();
                }

                if (this.UpdateTimer != null)
                {
                    this.UpdateTimer.Stop();
                    this.UpdateTimer.Tick -= new EventHandler(this.UpdateTimer_Tick);
                    this.UpdateTimer.Dispose();
                }

                this.c1c_Graph.Dispose();

                // The static Application.Idle event holds a reference to this control until it is
                // removed here.
                Application.Idle -= new EventHandler(Application_Idle);
                this.c1c_Graph.DragLeave -= new EventHandler(this.c1c_Graph_DragLeave);
                this.c1c_Graph.DoubleClick -= new EventHandler(this.c1c_Graph_DoubleClick);
                this.c1c_Graph.DragDrop -= new DragEventHandler(this.c1c_Graph_DragDrop);
                this.c1c_Graph.MouseDown -= new MouseEventHandler(this.c1c_Graph_MouseDown);
                this.c1c_Graph.DragEnter -= new DragEventHandler(this.c1c_Graph_DragEnter);
                this.c1c_Graph.ChartChanged -= new EventHandler(this.c1c_Graph_ChartChanged);
                this.c1c_Graph.MouseWheel -= new MouseEventHandler(this.c1c_Graph_MouseWheel);
                this.c1c_Graph.Transform -= new TransformEventHandler(this.c1c_Graph_Transform);
                this.c1c_Graph.ShowTooltip -= new ShowTooltipEventHandler(this.c1c_Graph_ShowTooltip);
                this.c1c_Graph.Click -= new EventHandler(this.c1Chart1_Click);


                this.c1c_Graph.Dispose();



                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
        }


        /// <summary>
        /// Returns Image of actual choosen Cannels with optional gridlines
        /// </summary>
        /// <param name="ref_i32_Width">Desired Width, will return actual Widht after return</param>
        /// <param name="ref_i32_Height">Desired Height, will return actual Height after return</param>
        /// <param name="param_b_ShowLegend">Include Legend in Image</param>
        /// <returns>Image based on desired or actual Size </returns>
        public Image GetGraphImage(ref int ref_i32_Width, ref int ref_i32_Height, bool param_b_ShowLegend)
        {
            Image imgReturn;
            bool b_LegendVisible = this.IsLegendVisible;
            // The legend is switched only when the requested state differs, and it is restored
            // after the image has been taken.
            if (b_LegendVisible != param_b_ShowLegend)
            {
                ShowLegendInformation(param_b_ShowLegend);
            }
            imgReturn = this.GetGraphImage(ref ref_i32_Width, ref ref_i32_Height);
            if (b_LegendVisible != param_b_ShowLegend)
            {
                ShowLegendInformation(b_LegendVisible);
            }
            return (imgReturn);

        }


        /// <summary>
        /// Returns Image of actual choosen Cannels with optional gridlines
        /// </summary>
        /// <param name="ref_i32_Width">Desired Width, will return actual Widht after return</param>
        /// <param name="ref_i32_Height">Desired Height, will return actual Height after return</param>
        /// <returns></returns>
        public Image GetGraphImage(ref int ref_i32_Width, ref int ref_i32_Height)
        {
            Size sz_Size = new Size(ref_i32_Width, ref_i32_Height);
            ref_i32_Width = sz_Size.Width;
            ref_i32_Height = sz_Size.Height;
            return (GetGraphImage(ref sz_Size));
        }

        /// <summary>
        /// Returns Image of actual choosen Cannels with optional gridlines
        /// </summary>
        /// <param name="ref_sz_Size">Desired Image Size, will return actual Image Size</param>
        /// <param name="param_b_ShowLegend">Desired Status of Legendebnabe, will return actual original LegendState</param>
        /// <returns></returns>
        public Image GetGraphImage(ref Size ref_sz_Size, bool param_b_ShowLegend)
        {
            Image imgReturn;
            bool b_LegendVisible = this.IsLegendVisible;
            if (b_LegendVisible != param_b_ShowLegend)
            {
                ShowLegendInformation(param_b_ShowLegend);
            }
            imgReturn = this.GetGraphImage(ref ref_sz_Size);
            if (b_LegendVisible != param_b_ShowLegend)
            {
                ShowLegendInformation(b_LegendVisible);
            }
            return (imgReturn);
        }

        /// <summary>
        /// Returns Image of actual choosen Cannels with optional gridlines
        /// </summary>
        /// <param name="ref_sz_Size">Desired Image Size, will return actual Image Size</param>
        /// <returns></returns>
        public Image GetGraphImage(ref Size ref_sz_Size)
        {

            // Scrollbars are hidden and the legend is moved to the top while the image is made;
            // the screen layout is restored afterwards.
            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Visible = false;
            this.c1c_Graph.ChartArea.AxisY.ScrollBar.Visible = false;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = false;

            this.c1c_Graph.Legend.Orientation = LegendOrientationEnum.Auto;
            this.c1c_Graph.Legend.Compass = CompassEnum.North;
            Image imgReturn = null;
            imgReturn = this.c1c_Graph.GetImage();
            int i32_Width = ref_sz_Size.Width;
            int i32_Height = ref_sz_Size.Height;

            // A size of 0 means "keep the aspect ratio". Example: a 400×300 chart at width 800
            // gives height 800 × 300 / 400 = 600.
            if (i32_Height == 0)
            {
                double dblMask = ((double)imgReturn.Size.Height) * ((double)i32_Width);
                double dblMask1 = imgReturn.Size.Width;

                i32_Height = (int)(dblMask / dblMask1);
                ref_sz_Size.Height = i32_Height;
            }
            else if (i32_Width == 0)
            {
                double dblMask = ((double)imgReturn.Size.Width) * ((double)i32_Height);
                double dblMask1 = imgReturn.Size.Height;

                i32_Width = (int)(dblMask / dblMask1);
                ref_sz_Size.Width = i32_Width;
            }
            imgReturn = this.c1c_Graph.GetImage(ref_sz_Size);
            // The size passed by reference returns the size the chart actually rendered.
            ref_sz_Size.Width = imgReturn.Width;
            ref_sz_Size.Height = imgReturn.Height;


            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Visible = true;
            this.c1c_Graph.ChartArea.AxisY.ScrollBar.Visible = true;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = true;

            this.c1c_Graph.Legend.Orientation = LegendOrientationEnum.Horizontal;
            this.c1c_Graph.Legend.Compass = CompassEnum.South;
            return (imgReturn);
        }

        #endregion

        #region Initialize_Components_And_Actions
        /// <summary>
        /// Aufgerufen um nachträglich Sprache einzustellen
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Application_Idle(object sender, EventArgs e)
        {
            try
            {
                // The first idle event runs the one-time setup after the constructor has finished
                // and the control exists. b_Initialized is set first so an exception cannot repeat
                // the setup on every idle event.
                if (b_Initialized == false)
                {

                    b_Initialized = true;
                    this.InitializeComponents();
                    this.NameStaticLabels();
                    this.NameGraphContextMenu();

                    Initializing = false;

                    if (tsmi_DropDownMenuItem_Zoom_Y2.Checked == true)
                    {
                        this.c1c_Graph.Interaction.Actions["Zoom"].Axis |= AxisFlagEnum.AxisY2;
                    }
                    if (tsmi_DropDownMenuItem_Zoom_Y.Checked == true)
                    {
                        this.c1c_Graph.Interaction.Actions["Zoom"].Axis |= AxisFlagEnum.AxisY;
                    }
                    c1c_Graph.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.ValueLabels;

                    this.UpdateAfterChangingModuleTag();
                    // -1999 and 9999 are the "not set" values of the stored Y scaling; a range
                    // with Min equal to Max is also ignored. A valid stored range is treated as
                    // set by the user, so AddValue no longer rescales Y.
                    if ((dblYAchsenSkalierungMin != -1999) && (dblYAchsenSkalierungMax != 9999) && (dblYAchsenSkalierungMin != dblYAchsenSkalierungMax))
                    {
                        this.c1c_Graph.ChartArea.AxisY.SetMinMax(dblYAchsenSkalierungMin, dblYAchsenSkalierungMax);
                        this.c1c_Graph.ChartArea.AxisY.ScrollBar.Min = dblYAchsenSkalierungMin;
                        this.c1c_Graph.ChartArea.AxisY.ScrollBar.Max = dblYAchsenSkalierungMax;
                        b_MinAndMaxWasSetByUser = true;
                    }
                    else
                    {
                        // Without a stored scaling the Y axis starts on the module's display
                        // range.
                        this.c1c_Graph.ChartArea.AxisY.SetMinMax(ModuleTag.ModuleProperties.MinDisplayRange, ModuleTag.ModuleProperties.MaxDisplayRange);
                        this.c1c_Graph.ChartArea.AxisY.ScrollBar.Min = ModuleTag.ModuleProperties.MinDisplayRange;
                        this.c1c_Graph.ChartArea.AxisY.ScrollBar.Max = ModuleTag.ModuleProperties.MaxDisplayRange;
                    }

                    this.UpdateAlarmZones();
                    this.UpdateTimer = new System.Windows.Forms.Timer();
                    this.UpdateTimer.Interval = 500;
                    this.UpdateTimer.Tick += new EventHandler(this.UpdateTimer_Tick);
                    this.UpdateTimer.Start();
                }
                else
                {
                    // Later idle events rebuild the time labels after the plot area has been
                    // painted. c1c_Graph_PaintPlotArea sets the flag.
                    if (priv_b_UpdateGraphArea == true)
                    {
                        try
                        {
                            this.priv_b_UpdateGraphArea = false;
                            PrintGraphArea();

                        }
                        catch (Exception EVal)
                        {
                            System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                            string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                            ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);

                        }
                    }
                    // wenn nur ein Marker zur Anzeige kommt, muessen die Axen trotzdem angesagt werden
                    if ((this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList.Count > 0) && (this.Visible == true) && (this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[0].X.Length > 0))
                    {
                        if ((this.c1c_Graph.DataSource == null) || (b_ZoomAction == true))
                        {
                            if (this.b_UpdateGraphAxis == true)
                            {
                                b_ZoomAction = false;
                                this.UpdateAlarmZones();
                                this.b_UpdateGraphAxis = false;
                            }
                            if (this.b_UpdateMinAndMaxValue == true)
                            {
                                b_ZoomAction = false;
                                this.b_UpdateMinAndMaxValue = false;
                                this.UpdateAlarmZones();
                            }
                        }
                    }
                }

            }
            catch (Exception EVal)
            {
                System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);


            }
            finally
            {
                // Drawing is suspended again after every idle pass. Event handlers turn it back on
                // when something has to be redrawn.
                AllowUpdating = false;
            }
        }

        /// <summary>
        /// Aufgerufen um weitere Controle zu initialisieren
        /// </summary>
        private void InitializeComponents()
        {
            try
            {

                this.evh_MDIChildWasAcitvated += new EventHandler(this.GraphAnzeige_evh_MDIChildWasAcitvated);
                this.evh_MDIChildWasDeactivated += new EventHandler(this.GraphAnzeige_evh_MDIChildWasDeactivated);

                this.gls_GraphLayoutSeletor = new ModulAnsicht.GraphLayoutSelector();



                // -999999.999999 is the value used throughout this class to mark a missing
                // reading. Registering it as the hole value makes both groups leave a gap there.
                c1c_Graph.ChartGroups[0].ChartData.SetHole(-999999.999999);
                c1c_Graph.ChartGroups[1].ChartData.SetHole(-999999.999999);
                this.c1c_Graph.ChartGroups[0].ChartData.SeriesList.Clear();
                this.c1c_Graph.ChartGroups[1].ChartData.SeriesList.Clear();
                this.c1c_Graph.ChartGroups[0].ChartType = Chart2DTypeEnum.XYPlot;
                this.c1c_Graph.ChartGroups[1].ChartType = Chart2DTypeEnum.XYPlot;
                this.c1c_Graph.ChartGroups[0].ChartData.SeriesList.Clear();
                this.ds = this.c1c_Graph.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                this.ds.PlotFilterMethod = PlotFilterMethodEnum.MaxMin;
                this.ds.PlotFilter = 15;
                this.ds.SymbolStyle.Shape = SymbolShapeEnum.None;


                this.c1c_Graph.ChartArea.AxisX.Text = "Zeit";
                c1c_Graph.ChartArea.AxisX.AnnoFormat = FormatEnum.MilliSeconds;
                c1c_Graph.ChartArea.AxisX.GridMajor.Pattern = LinePatternEnum.Dash;

                this.c1c_Graph.ChartArea.AxisY.Text = "Messwert";
                this.c1c_Graph.ChartArea.AxisY.AnnoMethod = AnnotationMethodEnum.Mixed;
                this.c1c_Graph.ChartArea.AxisY.GridMajor.Pattern = LinePatternEnum.Dash;

                this.c1c_Graph.ChartArea.AxisY2.Text = "Messwert";
                this.c1c_Graph.ChartArea.AxisY2.AnnoMethod = AnnotationMethodEnum.Mixed;
                this.c1c_Graph.ChartArea.AxisY2.GridMajor.Pattern = LinePatternEnum.Dash;

                this.ds.LineStyle.Pattern = LinePatternEnum.Solid;
                this.ds.LineStyle.Thickness = 1;
                this.ds.LineStyle.Color = Color.Blue;

                if (this.priv_Tag != null)
                {
                    string str_Messeinheit = EASYBUSFunctions.Functions.GetMeasurmentString(this.priv_Tag.ModuleProperties.AnzeigeMessArt, this.SystemLanguage);
                    string str_MesseinheitenName = EASYBUSFunctions.Functions.GetUnitString(this.priv_Tag.ModuleProperties.AnzeigeMessEinheit, this.SystemLanguage);
                    string str_IDNummer = EASYBUSFunctions.Conversions.GetIDNumberAsString((int)this.priv_Tag.ModuleProperties.IDNumber);

                    if (priv_Tag.ModuleProperties.ModuleName != "")
                    {
                        str_IDNummer += " " + priv_Tag.ModuleProperties.ModuleName;
                    }

                    ds.Label = str_IDNummer + "\r\n" + str_Messeinheit + "[" + str_MesseinheitenName + "]";
                  
                    this.c1c_Graph.Legend.Compass = CompassEnum.North;

                    this.c1c_Graph.ChartArea.AxisY.Text = str_Messeinheit + "[" + str_MesseinheitenName + "]";
                }



                this.ds.SymbolStyle.Shape = SymbolShapeEnum.None;

                this.c1c_Graph.Interaction.Enabled = true;
                // GetImage is called once so the chart computes its layout before the cursor
                // labels are attached to the axes.
                this.c1c_Graph.GetImage();



                Area alMain;
                alMain = this.c1c_Graph.ChartArea;
                AddCrossHairMarker(alMain.AxisX);

                this.c1c_Graph.ChartArea.AxisX.ScrollBar.Appearance = ScrollBarAppearanceEnum.Thin;
                this.c1c_Graph.ChartArea.AxisX.ScrollBar.Alignment = StringAlignment.Far;
                this.c1c_Graph.ChartArea.AxisX.ScrollBar.Visible = true;
                this.c1c_Graph.ChartArea.AxisY.ScrollBar.Appearance = ScrollBarAppearanceEnum.Thin;
                this.c1c_Graph.ChartArea.AxisY.ScrollBar.Alignment = StringAlignment.Far;
                this.c1c_Graph.ChartArea.AxisY.ScrollBar.Visible = true;
                this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Appearance = ScrollBarAppearanceEnum.Thin;
                this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Alignment = StringAlignment.Far;
                this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = false;
                this.c1c_Graph.ChartArea.AxisY2.Visible = false;

                this.LabelStyle = this.c1c_Graph.ChartLabels.DefaultLabelStyle;
                this.LabelStyle.Font = this.Font;
                this.LabelStyle.BackColor = Color.WhiteSmoke;
                this.LabelStyle.Border.Color = Color.YellowGreen;
                this.LabelStyle.Border.BorderStyle = BorderStyleEnum.Long_Dash;
                this.c1c_Graph.ChartArea.AxisX.TickMajor = TickMarksEnum.Outside;
                this.c1c_Graph.ChartArea.AxisX.TickMinor = TickMarksEnum.Inside;
                this.c1c_Graph.ChartArea.AxisX.AnnoFormat = FormatEnum.DateTime;
                this.c1c_Graph.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.ValueLabels;
                this.c1c_Graph.ChartArea.AxisX.TickLabels = TickLabelsEnum.NextToAxis;
                this.c1c_Graph.ChartArea.AxisX.AutoMax = false;
                this.c1c_Graph.ChartArea.AxisX.AutoMin = false;
                this.c1c_Graph.ChartArea.AxisX.AutoMajor = false;
                this.c1c_Graph.ChartArea.AxisX.AutoMinor = false;
                // The X axis starts with a fixed one-second window at the current time, which
                // AddValue replaces once the first value arrives.
                this.c1c_Graph.ChartArea.AxisX.ScrollBar.Scale = 1;
                DateTime dt = DateTime.UtcNow;
                TimeSpan ts = new TimeSpan(10000000);
                try
                {
                    this.c1c_Graph.ChartArea.AxisX.SetMinMax(dt, (dt + ts));

                }
                catch
                {
                }
                // The handler is called once directly so the axis flags are set before the event
                // is subscribed below.
                this.c1c_Graph_ChartChanged(this, null);

                this.c1c_Graph.DragLeave += new EventHandler(this.c1c_Graph_DragLeave);
                this.c1c_Graph.DoubleClick += new EventHandler(this.c1c_Graph_DoubleClick);
                this.c1c_Graph.DragDrop += new DragEventHandler(this.c1c_Graph_DragDrop);
                this.c1c_Graph.MouseDown += new MouseEventHandler(this.c1c_Graph_MouseDown);
                this.c1c_Graph.DragEnter += new DragEventHandler(this.c1c_Graph_DragEnter);
                this.c1c_Graph.ChartChanged += new EventHandler(this.c1c_Graph_ChartChanged);
                this.c1c_Graph.MouseWheel += new MouseEventHandler(this.c1c_Graph_MouseWheel);
                this.c1c_Graph.SizeChanged += new EventHandler(this.c1c_Graph_SizeChanged);
                InitializeGraphContextMenu();
                this.c1c_Graph.Interaction.Actions["Zoom"].MouseButton = MouseButtons.Left;
                this.c1c_Graph.Interaction.Actions["Zoom"].Modifier = Keys.None;
                this.c1c_Graph.Interaction.Actions["Zoom"].Axis = AxisFlagEnum.AxisX;

                this.c1c_Graph.Interaction.Actions["Translate"].MouseButton = MouseButtons.Middle;
                this.c1c_Graph.Interaction.Actions["Translate"].Modifier = Keys.None;

                this.c1c_Graph.Interaction.Actions["Scale"].MouseButton = MouseButtons.Right;
                this.c1c_Graph.Interaction.Actions["Scale"].Modifier = Keys.S;

                this.c1c_Graph.Interaction.Actions["Rotate"].MouseButton = MouseButtons.Right;
                this.c1c_Graph.Interaction.Actions["Rotate"].Modifier = Keys.R;
                this.c1c_Graph.Transform += new TransformEventHandler(this.c1c_Graph_Transform);
                // Mouse interaction stays off until the user switches on selection zoom from the
                // context menu.
                this.c1c_Graph.Interaction.Enabled = false;

                this.c1c_Graph.ToolTip.SelectAction = SelectActionEnum.MouseMove;
                this.c1c_Graph.ShowTooltip += new ShowTooltipEventHandler(this.c1c_Graph_ShowTooltip);
                this.c1c_Graph.Click += new EventHandler(this.c1Chart1_Click);


                // rufe fehler timer
                this.tmr_ErrorTimer = new System.Windows.Forms.Timer();
                this.tmr_ErrorTimer.Interval = 500;
                this.tmr_ErrorTimer.Tick += new EventHandler(this.tmr_ErrorTimer_Tick);
                this.tmr_ErrorTimer.Start();
            }
            catch (Exception EVal)
            {
                System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);


            }

        }


        private void GraphAnzeige_evh_MDIChildWasDeactivated(object sender, EventArgs e)
        {
            // Deactivating the window restores the interval remembered at activation.
            this.priv_i32_TimerUpdateInterval = this.priv_i32_OldTimerUpdateInterval;
            this.UpdateTimer.Stop();
            this.UpdateTimer.Interval = this.TimerUpdateInterval;
            this.UpdateTimer.Start();
        }

        private void GraphAnzeige_evh_MDIChildWasAcitvated(object sender, EventArgs e)
        {
            // Activating the window remembers the current interval and switches to the minimum
            // interval for faster refresh.
            this.priv_i32_OldTimerUpdateInterval = this.TimerUpdateInterval;
            this.priv_i32_TimerUpdateInterval = this.priv_i32_MinimumUpdateInterval;

            this.UpdateTimer.Stop();
            this.UpdateTimer.Interval = this.priv_i32_MinimumUpdateInterval;
            this.UpdateTimer.Start();

        }


        private bool GetSelectedGraph(out int out_ChartDataSeries, out int out_ChartGroup)
        {
            out_ChartDataSeries = 0;
            out_ChartGroup = 0;
            foreach (ChartGroup cg in this.c1c_Graph.ChartGroups.ChartGroupsCollection)
            {
                foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                {
                    // The selected series is recognised only by its line colour. With just one
                    // series and no Y2 axis, that series counts as selected.
                    if (cds.LineStyle.Color == this.KurvenFarbeMarkiert)
                    {
                        return (true);
                    }
                    out_ChartDataSeries++;
                }
                out_ChartGroup++;
                out_ChartDataSeries = 0;
            }
            if ((this.c1c_Graph.ChartArea.AxisY2.Visible == false) && (this.c1c_Graph.ChartGroups[0].ChartData.SeriesList.Count == 1))
            {
                out_ChartDataSeries = 0;
                out_ChartGroup = 0;
                return (true);
            }

            out_ChartDataSeries = 0;
            out_ChartGroup = 0;
            return (false);
        }

        private void c1Chart1_Click(object sender, EventArgs e)
        {


            Point pnt_MousePos = Control.MousePosition;
            pnt_MousePos = this.c1c_Graph.PointToClient(pnt_MousePos);

            int i32_dataSeries = -1;
            int i32_pointIndex = -1;
            foreach (ChartGroup cg in this.c1c_Graph.ChartGroups.ChartGroupsCollection)
            {
                foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                {
                    cds.LineStyle.Pattern = LinePatternEnum.Solid;


                    if (cg.CoordToSeriesIndex(pnt_MousePos.X, pnt_MousePos.Y, PlotElementEnum.Points, ref i32_dataSeries, ref i32_pointIndex) == true)
                    {
                        // Only clicks on one of the first four points of a series mark it with a
                        // dashed line. c1c_Graph_MouseDoubleClick looks for that dash pattern to
                        // find the series to restyle.
                        if (i32_pointIndex <= 3)
                        {
                            cg.ChartData[i32_dataSeries].LineStyle.Pattern = LinePatternEnum.Long_Dash;
                            AllowUpdating = true;
                            return;
                        }
                    }
                }

            }
        }


        /// <summary>
        /// Called when [c1c_ Graph_ show tooltip].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void c1c_Graph_ShowTooltip(object sender, ShowTooltipEventArgs e)
        {
            if ((sender is ChartDataSeries) && (this.c1c_Graph.ToolTip.PlotElement == PlotElementEnum.Points))
            {
                ChartDataSeries cds = (ChartDataSeries)sender;
                Point curpos = Cursor.Position;
                curpos = this.c1c_Graph.PointToClient(curpos);
                double xVal = 0;
                double yVal = 0;


                if (cds.Group.CoordToDataCoord(curpos.X, curpos.Y, ref xVal, ref yVal) == true)
                {
                    e.TooltipText = string.Format("{0}\nx = {1:#.##}\ny = {2:#.##}",
                         cds.Label, xVal, yVal);

                }
                else
                {
                    //set the default tooltip:
                    e.TooltipText = "";
                }
            }
        }

        /// <summary>
        /// Called when [c1c_ Graph_ transform].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="C1.Win.C1Chart.TransformEventArgs"/> instance containing the event data.</param>
        private void c1c_Graph_Transform(object sender, TransformEventArgs e)
        {
            b_InteractionPerformed = true;
        }


        /// <summary>
        /// Liefert Zustand der Symbol;
        /// </summary>
        public bool ShowSymbols
        {
            get
            {
                if (this.ds.SymbolStyle.Shape == SymbolShapeEnum.None)
                {
                    return (false);
                }
                else
                {
                    return (true);
                }
            }

        }

        /// <summary>
        /// Liefert Zustand der Gitterlinien;
        /// </summary>
        public bool ShowGridlines
        {
            get
            {
                return (this.c1c_Graph.ChartArea.AxisY.GridMajor.Visible);
            }

        }

        /// <summary>
        /// Liefert Koordinaten des Mauszeigers in <see cref="Point"/>.
        /// </summary>
        /// 
        private Point GetClientCoordinateFromMousePosition()
        {
            Point pnt_MousePos = Control.MousePosition;
            pnt_MousePos = this.c1c_Graph.PointToClient(pnt_MousePos);
            return (pnt_MousePos);
        }

        /// <summary>
        /// Liefert Koordinaten des Mauszeigers in out_dbl_XPos und out_dbl_YPos.
        /// </summary>
        private void GetDiagramCoordinateFromMousePosition(out double out_dbl_XPos, out double out_dbl_YPos)
        {
            out_dbl_XPos = 0;
            out_dbl_YPos = 0;
            Point pnt_MousePos = GetClientCoordinateFromMousePosition();
            this.ds.Group.CoordToDataCoord(pnt_MousePos.X, pnt_MousePos.Y, ref out_dbl_XPos, ref out_dbl_YPos);
        }

        private void GetNearestPointInDiagrammFromPoint(Point param_pt, out int out_i32_DataSeries, out int out_i32_DataPointIndex, out int out_i32_DataDistance)
        {
            out_i32_DataPointIndex = 0;
            out_i32_DataDistance = 0;
            out_i32_DataSeries = 0;
            int i32_ChartGroup = 0;
            this.c1c_Graph.ChartGroups[i32_ChartGroup].CoordToDataIndex(param_pt.X, param_pt.Y, CoordinateFocusEnum.Nearest, ref out_i32_DataSeries, ref out_i32_DataPointIndex, ref out_i32_DataDistance);
        }

        private int GetLabelIndex(Point param_pt)
        {
            int i32_DataPointIndex = 0;
            int i32_DataDistance = 0;
            int i32_DataSeries = 0;
            this.GetNearestPointInDiagrammFromPoint(param_pt, out i32_DataSeries, out i32_DataPointIndex, out i32_DataDistance);

            int index = 0;
            foreach (Label la in this.c1c_Graph.ChartLabels.LabelsCollection)
            {
                if (((la.AttachMethodData.GroupIndex == 0) && (la.AttachMethodData.SeriesIndex == i32_DataSeries))
                    && (la.AttachMethodData.PointIndex == i32_DataPointIndex))
                {
                    return (index);
                }
                index++;
            }
            return (-1);
        }


        private bool RemoveLabelFromChart(Point param_Point)
        {
            bool retVal = false;
            int i32_LabelIndex = this.GetLabelIndex(param_Point);
            Label lbl = null;
            if (i32_LabelIndex >= 0)
            {
                lbl = this.c1c_Graph.ChartLabels.LabelsCollection[i32_LabelIndex];
            }
            else if (ClickedIntoDataLabel(param_Point) >= 0)
            {
                lbl = this.c1c_Graph.ChartLabels.LabelsCollection[ClickedIntoDataLabel(param_Point)];
            }
            if (lbl != null)
            {
                try
                {
                    ChartDataSeries cdsLineChart = this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[lbl.AttachMethodData.SeriesIndex];

                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tgTag = cdsLineChart.Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;

                    // The point is fetched first so that a label whose index is out of range
                    // throws here, and the empty catch then leaves the label in place.
                    PointF datapoint = (PointF)cdsLineChart.PointData[lbl.AttachMethodData.PointIndex];

                    ChartGroup cg = this.c1c_Graph.ChartGroups[lbl.AttachMethodData.GroupIndex];
                    ChartDataSeries cds = cg.ChartData[lbl.AttachMethodData.SeriesIndex];
                    object objX = (object)(cds.X[lbl.AttachMethodData.PointIndex]);
                    if (objX != null)
                    {
                        Type t = objX.GetType();
                        DateTime dtK = DateTime.UtcNow;
                        // The comment in the database is cleared only for series whose X values
                        // are DateTime. The label itself is removed in either case.
                        if (typeof(DateTime) == t)
                        {
                            dtK = (DateTime)objX;
                            DeleteCommentFromDatabase(tgTag.ModuleProperties, dtK);
                        }
                    }

                    this.c1c_Graph.ChartLabels.LabelsCollection.Remove(lbl);
                    retVal = true;
                }
                catch
                {
                }
            }
            return (retVal);
        }


        private int ClickedIntoDataLabel(Point param_Point)
        {
            int index = 0;
            foreach (Label cpDataLabel in this.c1c_Graph.ChartLabels.LabelsCollection)
            {
                if ((param_Point.X >= cpDataLabel.Location.X)
                    && (param_Point.X <= cpDataLabel.Size.Width + cpDataLabel.Location.X))
                {
                    if ((param_Point.Y >= cpDataLabel.Location.Y)
                        && (param_Point.Y <= cpDataLabel.Size.Height + cpDataLabel.Location.Y))
                    {
                        return (index);
                    }
                }
                index++;
            }
            return (-1);

        }

        private bool AddLabelToChart(Point param_Point)
        {
            int i32_LabelIndex = GetLabelIndex(param_Point);
            if (i32_LabelIndex < 0)
            {
                int i32_DataPointIndex = 0;
                int i32_ChartGroup = 0;
                int i32_DataSeries = 0;
                Point pnt = new Point(param_Point.X, param_Point.Y);
                // The nearest point over all chart groups is chosen. Any index of -1 means no
                // point was found and no label is created.
                if (this.GetChartParametersFromMousePoint(pnt, out i32_ChartGroup, out i32_DataSeries, out i32_DataPointIndex))
                {
                    if ((-1 != i32_ChartGroup)
                            && (-1 != i32_DataSeries)
                            && (-1 != i32_DataPointIndex))
                    {
                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tcTag =
                                        this.c1c_Graph.ChartGroups[i32_ChartGroup].ChartData[i32_DataSeries].Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;

                        DateTime dtDateTimeValue = Convert.ToDateTime(this.c1c_Graph.ChartGroups[i32_ChartGroup].ChartData[i32_DataSeries].X[i32_DataPointIndex]);



                        string strDateTime = dtDateTimeValue.ToLocalTime().ToString(tcTag.ModuleProperties.ActualModuleDateTimeFormat);
                        String strMessEinheit = EASYBUSFunctions.Functions.GetUnitString(tcTag.ModuleProperties.AnzeigeMessEinheit, this.SystemLanguage);
                        String strMesseinheitenbezeichnung = EASYBUSFunctions.Functions.GetMeasurmentString(tcTag.ModuleProperties.AnzeigeMessArt, this.SystemLanguage);
                        String strDecimalvalue = EASYBUSFunctions.Conversions.GetMeasuringValueAsString(Convert.ToDouble(this.c1c_Graph.ChartGroups[i32_ChartGroup].ChartData[i32_DataSeries].Y[i32_DataPointIndex]), tcTag.ModuleProperties.AnzeigeDecimalPointPosition);

                        String strText = this.c1c_Graph.ChartArea.AxisX.Text + ": " + strDateTime + "\n"
                            + strMesseinheitenbezeichnung + ": " + strDecimalvalue + " " + strMessEinheit + "\n";

                        String strUserName = Networking.GetLoggedInUserName();
                        // The domain name is removed from the logged-in user name. The time format
                        // is shortened by dropping ".ffff" so the label shows no fractions of a
                        // second.
                        strUserName = strUserName.Replace(Networking.GetDomainName(), "");
                        strText += strUserName + " " + DateTime.UtcNow.ToString(SystemInfo.GetDateTimeFormat.Replace(".ffff", ""));
                        // lade kommentar in database

                        ChangeCommentTextInDatabase(tcTag.ModuleProperties
                            , dtDateTimeValue, strText);
                        AddLabelToChart(i32_ChartGroup, i32_DataSeries, i32_DataPointIndex, strText);
                    }
                }
                this.AllowUpdating = true;
                return (true);
            }

            return (false);
        }


        private bool GetChartParametersFromMousePoint(Point inActualMouseCursorPosition, out int outi32ChartGroup
            , out int outi32DataSeries, out int outi32PointIndex)
        {
            bool retVal = false;
            outi32ChartGroup = -1;
            outi32DataSeries = -1;
            outi32PointIndex = -1;
            int i32_DataDistance = 99999;
            ChartGroup lChartGroup;

            this.c1c_Graph.ChartRegionFromCoord(inActualMouseCursorPosition.X, inActualMouseCursorPosition.Y);
            for (int i32_TmpChartGroup = 0; i32_TmpChartGroup < this.c1c_Graph.ChartGroups.Count; i32_TmpChartGroup++)
            {
                lChartGroup = this.c1c_Graph.ChartGroups[i32_TmpChartGroup];
                if (lChartGroup.ChartData.SeriesList.Count > 0)
                {
                    Single sngx = 0;
                    Single sngy = 0;
                    if (lChartGroup.CoordToDataCoord(inActualMouseCursorPosition.X, inActualMouseCursorPosition.Y, ref sngx, ref sngy) == true)
                    {
                        int i32_TmpDataSeries = 0; int i32_TmpPointIndex = 0; int i32_TmpDataDistance = 99999;
                        lChartGroup.CoordToDataIndex(inActualMouseCursorPosition.X, inActualMouseCursorPosition.Y,
                            CoordinateFocusEnum.Nearest,
                            ref i32_TmpDataSeries, ref i32_TmpPointIndex, ref i32_TmpDataDistance);

                        if (Math.Abs(i32_TmpDataDistance) < Math.Abs(i32_DataDistance))
                        {
                            outi32DataSeries = i32_TmpDataSeries;
                            outi32PointIndex = i32_TmpPointIndex;
                            i32_DataDistance = i32_TmpDataDistance;
                            outi32ChartGroup = i32_TmpChartGroup;
                            retVal = true;
                        }
                    }
                }
            }
            return (retVal);
        }


        /// <summary>
        /// Fügt Label in die Grafik ein
        /// </summary>
        /// <param name="ini32ChartGroup"></param>
        /// <param name="ini32DataSeries"></param>
        /// <param name="ini32PointIndex"></param>
        /// <param name="instrText"></param>
        private void AddLabelToChart(int ini32ChartGroup, int ini32DataSeries, int ini32PointIndex, String instrText)
        {
            Label label = this.c1c_Graph.ChartLabels.LabelsCollection.AddNewLabel();
            label.AttachMethod = AttachMethodEnum.DataIndex;
            label.AttachMethodData.GroupIndex = ini32ChartGroup;
            label.AttachMethodData.SeriesIndex = ini32DataSeries;
            label.AttachMethodData.PointIndex = ini32PointIndex;
            label.Connected = true;
            label.Text = instrText;
            label.Visible = true;
        }

        private void AddCommentColumnToDatabase(String instrSQLiteFileName)
        {
            if ((instrSQLiteFileName != null) && File.Exists(instrSQLiteFileName))
            {
                // The column is added on every construction. On a database that already has it,
                // SQLite raises an error, which is caught and ignored, so the step can be
                // repeated.
                String strSql = "ALTER TABLE Messwerten ADD COLUMN DataLabel TEXT;";
                using (SQLiteConnection conn = new SQLiteConnection(@"Data Source=" + DataBaseName
                    + @"; Version=3; New=True; Compress=True;"))
                {
                    using (SQLiteCommand cmd = conn.CreateCommand())
                    {
                        conn.Open();
                        if (conn.State == ConnectionState.Open)
                        {
                            cmd.Connection = conn;
                            cmd.CommandText = strSql;
                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            catch (SQLiteException)
                            {
                                // Spalte exisitiert bereits
                            }


                        }
                    }
                }

            }
        }

        /// <summary>
        /// Schreibt einen Text mit Modul- und Kanaldaten in die Datenbank.
        /// </summary>
        /// <param name="inModuleProperties"></param>
        /// <param name="indtTimeValue"></param>
        /// <param name="instrModuleText"></param>

        private void AddCommentToDatabase(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag.cl_ModuleProperties
            inModuleProperties, DateTime indtTimeValue, String instrModuleText)
        {

            ChangeCommentTextInDatabase(inModuleProperties, indtTimeValue, instrModuleText);
        }

        private void ChangeCommentTextInDatabase(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag.cl_ModuleProperties
            inModuleProperties, DateTime indtTimeValue, String instrModuleText)
        {
            String strSql = "UPDATE Messwerten SET DataLabel = @DataLabel WHERE Zeit = @Zeit AND ModulIndex = @ModulIndex;";
            // The WHERE clause compares Zeit as text, so the timestamp has to be formatted the way
            // it is stored: DataCollector.DataBase writes SQLite times as "yyyy-MM-ddTHH:mm:ss.ffff".
            String strZeit = String.Format("{0:yyyy-MM-ddTHH:mm:ss.ffff}", indtTimeValue);
            using (SQLiteConnection conn = new SQLiteConnection(@"Data Source=" + DataBaseName
                    + @"; Version=3; New=True; Compress=True;"))
            {
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    conn.Open();
                    if (conn.State == ConnectionState.Open)
                    {
                        cmd.Connection = conn;
                        cmd.CommandText = strSql;
                        cmd.Parameters.AddWithValue("@DataLabel", instrModuleText);
                        cmd.Parameters.AddWithValue("@Zeit", strZeit);
                        cmd.Parameters.AddWithValue("@ModulIndex", inModuleProperties.ModuleIndexInDatabase);
                        try
                        {
                            // A failed update is ignored, so the label on the chart and the
                            // database can differ afterwards.
                            cmd.ExecuteNonQuery();
                        }
                        catch
                        {
                        }
                        conn.Close();
                    }
                }
            }
        }

        private void DeleteCommentFromDatabase(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag.cl_ModuleProperties
            inModuleProperties, DateTime indtTimeValue)
        {
            // Deleting writes an empty text. LoadAllCommentsFromDatabase skips empty texts, so
            // these rows no longer show a label.
            this.ChangeCommentTextInDatabase(inModuleProperties, indtTimeValue, "");
        }

        private void LoadAllCommentsFromDatabase()
        {
            for (int i32_TmpChartGroup = 0; i32_TmpChartGroup < this.c1c_Graph.ChartGroups.Count; i32_TmpChartGroup++)
            {
                ChartGroup lChartGroup = this.c1c_Graph.ChartGroups[i32_TmpChartGroup];
                for (int i32_TmpSerie = 0; i32_TmpSerie < lChartGroup.ChartData.SeriesList.Count; i32_TmpSerie++)
                {
                    ChartDataSeries lChartDataSerie = lChartGroup.ChartData.SeriesList[i32_TmpSerie];
                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag lCurrentChannelTag = lChartDataSerie.Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;

                    // Comments are matched to points by exact timestamp equality. A comment whose
                    // timestamp is not in the series is not shown.
                    String strSql = "SELECT Zeit, DataLabel FROM Messwerten WHERE DataLabel != '' AND ModulIndex = @ModulIndex AND Aufzeichnung = @Aufzeichnung;";
                    object objModulIndex = lCurrentChannelTag.ModuleProperties.ModuleIndexInDatabase;
                    object objAufzeichnung = lCurrentChannelTag.ModuleProperties.AufzeichnungsIndexInDatabase;

                    using (SQLiteConnection conn = new SQLiteConnection(@"Data Source=" + DataBaseName
                            + @"; Version=3; New=True; Compress=True;"))
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            conn.Open();
                            if (conn.State == ConnectionState.Open)
                            {
                                try
                                {
                                    cmd.CommandText = strSql;
                                    cmd.Parameters.AddWithValue("@ModulIndex", objModulIndex);
                                    cmd.Parameters.AddWithValue("@Aufzeichnung", objAufzeichnung);
                                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                                    {
                                        while (reader.Read())
                                        {
                                            // The cast needs the provider to return Zeit as
                                            // DateTime. If it does not, the catch below ends
                                            // loading for this series.
                                            DateTime dt = (DateTime)reader[0];
                                            String strText = reader[1].ToString();
                                            for (Int32 k = 0; k < lChartDataSerie.X.Length; k++)
                                            {
                                                Object objX = (Object)(lChartDataSerie.X[k]);
                                                if (objX != null)
                                                {
                                                    Type t = objX.GetType();
                                                    DateTime dtK = DateTime.UtcNow;
                                                    if (typeof(DateTime) == t)
                                                    {
                                                        dtK = (DateTime)objX;
                                                        if (dt == dtK)
                                                        {
                                                            this.AddLabelToChart(i32_TmpChartGroup, i32_TmpSerie, k, strText);
                                                            break;
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                conn.Close();
                            }
                        }
                    }
                }
            }
        }


        private void c1c_Graph_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point pnt = GetClientCoordinateFromMousePosition();
                this.AddLabelToChart(pnt);
            }
        }

        private void c1c_Graph_DragEnter(object sender
                    , DragEventArgs e)
        {
            if ((e.AllowedEffect == DragDropEffects.Move)
                && (e.Data.GetDataPresent(typeof(Label))))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }


        private void c1c_Graph_DragDrop(object sender
                , DragEventArgs e)
        {
            if ((e.AllowedEffect == DragDropEffects.Move)
                && (e.Data.GetDataPresent(typeof(Label))))
            {

                Point pnt = GetClientCoordinateFromMousePosition();
                Label lbl = (Label)(e.Data.GetData(typeof(Label)));
                lbl.Compass = LabelCompassEnum.North;
                int x1=0, y1=0;
                // The label keeps its data point, and only its offset changes. The offset is the
                // vertical pixel distance between the point and the drop position.
                this.c1c_Graph.ChartGroups[lbl.AttachMethodData.GroupIndex].DataIndexToCoord(lbl.AttachMethodData.SeriesIndex, lbl.AttachMethodData.PointIndex, ref x1, ref y1);
                lbl.Offset = y1 - pnt.Y;
                this.AllowUpdating = true;
            }
        }


        private void c1c_Graph_DragLeave(object sender, System.EventArgs e)
        {
        }

        private void c1c_Graph_MouseDown(object sender, MouseEventArgs e)
        {
            // initiate dragging with a drag and drop operation when the user left - clicks and drags a data label:
            if ((e.Button == MouseButtons.Left)
                        && (e.Clicks == 1))
            {
                this.c1c_Graph.Focus();
                this.c1c_Graph.Capture = true;
                Point pnt = GetClientCoordinateFromMousePosition(); 
                ChartRegionEnum charRegion = this.c1c_Graph.ChartRegionFromCoord(pnt.X, pnt.Y);

                if (charRegion == ChartRegionEnum.Labels)
                {
                    int i32_LabelIndex = -1;
                    this.c1c_Graph.ChartLabels.LabelFromCoord(pnt.X, pnt.Y, ref i32_LabelIndex);
                    // Starting a drag needs the index of the label under the mouse. LabelFromCoord
                    // supplies it, because this branch runs only when the hit region is the label
                    // area.
                    this.DoDragDrop(this.c1c_Graph.ChartLabels[i32_LabelIndex], DragDropEffects.Move);
                }
            }
        }



        private void c1c_Graph_DoubleClick(object sender, EventArgs e)
        {
            MouseEventArgs evm = e as MouseEventArgs;

            if (evm.Button == MouseButtons.Left)
            {
                Point ptMousePos = new Point(evm.X, evm.Y);
            }

        }

        private void _rtb_LabelText_LostFocus(object sender, EventArgs e)
        {
            _rtb_LabelText_Leave(sender, e);
        }

        private void _rtb_LabelText_Leave(object sender, EventArgs e)
        {
            RichTextBox rtb = (RichTextBox)sender;

            if (rtb.Tag != null)
            {
                if (rtb.Tag.GetType().FullName == "C1.Win.C1Chart.Label")
                {
                    Label lbl = (Label)rtb.Tag;
                    lbl.Text = rtb.Text;


                    ChartDataSeries cdsLineChart = this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[lbl.AttachMethodData.SeriesIndex];

                    EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag tgTag = cdsLineChart.Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;

                    PointF datapoint = (PointF)cdsLineChart.PointData[lbl.AttachMethodData.PointIndex];
                    ChartGroup cg = this.c1c_Graph.ChartGroups[lbl.AttachMethodData.GroupIndex];
                    ChartDataSeries cds = cg.ChartData[lbl.AttachMethodData.SeriesIndex];
                    object objX = (object)(cds.X[lbl.AttachMethodData.PointIndex]);
                    if (objX != null)
                    {
                        Type t = objX.GetType();
                        DateTime dtK = DateTime.UtcNow;
                        if (typeof(DateTime) == t)
                        {
                            dtK = (DateTime)objX;
                            this.ChangeCommentTextInDatabase(tgTag.ModuleProperties, dtK, lbl.Text);
                        }

                    }
                }
            }
            // The edit box is disposed as soon as focus leaves. Leave and LostFocus can both
            // arrive, and the Tag is cleared so that only the first one writes the text back.
            rtb.Tag = null;
            // Mono raises LostFocus again while the focused box is disposed, so the handlers go first.
            rtb.Leave -= new EventHandler(this._rtb_LabelText_Leave);
            rtb.LostFocus -= new EventHandler(this._rtb_LabelText_LostFocus);
            rtb.Dispose();
            this.AllowUpdating = true;
        }

        /// <summary>
        /// Fügt einen X und Y Crosshair Marker zu einer Achse hinzu
        /// kann erweitert werden damit x und y Koordiante angefügt werden
        /// </summary>
        /// <param name="param_ax_Axis">Axis that chould be crossed, for other axis see AddChartMarker</param>
        /// <returns>X value of cursor</returns>
        private double AddCrossHairMarker(Axis param_ax_Axis)
        {
            this.PointToClient(Cursor.Position);
            param_ax_Axis.OnTop = true;
            // The X cursor's value label is drawn on top of the axis with a grid line, so it acts
            // as a vertical crosshair line.
            param_ax_Axis.UnitMajor = 10;

            vl_XCursor = param_ax_Axis.ValueLabels.AddNewLabel();
            this.vl_XCursor.Appearance = ValueLabelAppearanceEnum.Normal;
            vl_XCursor.GridLine = true;
            vl_XCursor.Moveable = false;
            vl_XCursor.MarkerSize = 10;
            vl_XCursor.Color = Color.Black;
            
            vl_YCursor = this.c1c_Graph.ChartArea.AxisY.ValueLabels.AddNewLabel();
            this.vl_YCursor.Appearance = ValueLabelAppearanceEnum.Normal;
            vl_YCursor.GridLine = true;
            vl_YCursor.Moveable = false;
            vl_YCursor.MarkerSize = 10;
            vl_YCursor.Color = Color.Black;
            vl_YCursor.BackColor = Color.LightSlateGray;
            vl_YCursor.NumericValue = 0;

            vl_Y1Cursor = this.c1c_Graph.ChartArea.AxisY2.ValueLabels.AddNewLabel();
            this.vl_Y1Cursor.Appearance = ValueLabelAppearanceEnum.Normal;
            vl_Y1Cursor.GridLine = true;
            vl_Y1Cursor.Moveable = false;
            vl_Y1Cursor.MarkerSize = 10;
            vl_Y1Cursor.Color = Color.Black;
            vl_Y1Cursor.BackColor = Color.LightSlateGray;
            vl_Y1Cursor.NumericValue = 0;

            this.CenterXCrosshair(param_ax_Axis);
            this.AllowUpdating = true;

            return (vl_XCursor.NumericValue);
        }

        private void GetYCoordFromXCoord(double param_dbl_XCord, double param_dbl_YCord, out double out_dbl_DataX, out double out_dbl_DataY)
        {
            out_dbl_DataX = 0;
            out_dbl_DataY = 0;
            this.c1c_Graph.ChartGroups[0].CoordToDataCoord((int)param_dbl_XCord, (int)param_dbl_YCord, ref out_dbl_DataX, ref out_dbl_DataY);
            int i0 = 0;
            int i1 = 0;
            int i2 = 0;
            this.c1c_Graph.ChartGroups[0].CoordToDataIndex((int)param_dbl_XCord, (int)param_dbl_YCord, CoordinateFocusEnum.Ignored, ref i0, ref i1, ref i2);

        }

        private void UpdateYAxis()
        {
            try
            {
                if (this.c1c_Graph.ChartArea.AxisY.Max <= this.ModuleTag.ModuleProperties.MaxAlarm)
                {
                    this.c1c_Graph.ChartArea.AxisY.SetMinMax(this.c1c_Graph.ChartArea.AxisY.Min, this.ModuleTag.ModuleProperties.MaxAlarm + 10);
                    this.c1c_Graph.ChartArea.AxisY.ScrollBar.Max = ModuleTag.ModuleProperties.MaxAlarm + 10;
                }
                if (this.c1c_Graph.ChartArea.AxisY.Min >= this.ModuleTag.ModuleProperties.MinAlarm)
                {
                    this.c1c_Graph.ChartArea.AxisY.SetMinMax(this.ModuleTag.ModuleProperties.MinAlarm - 10, this.c1c_Graph.ChartArea.AxisY.Max);
                    this.c1c_Graph.ChartArea.AxisY.ScrollBar.Min = ModuleTag.ModuleProperties.MinAlarm - 10;
                }

            }
            catch
            {
            }
        }



        /// <summary>
        /// Zoomt
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void c1c_Graph_ChartChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                this.b_UpdateGraphAxis = true;
                try
                {
                    try
                    {
                        // The handler unsubscribes while it runs, so changes made inside it cannot
                        // raise ChartChanged again. The finally block subscribes it again.
                        this.c1c_Graph.ChartChanged -= new EventHandler(this.c1c_Graph_ChartChanged);
                        if (this.c1c_Graph.DataSource == null)
                        {
                            if (this.b_UpdatingAxis == false)
                            {
                                this.b_UpdatingAxis = true;

                                // For a live chart, a refresh is requested only once the time
                                // since the last added value reaches the threshold computed in
                                // AddValue.
                                if (this.ts_TimeWhenUpdateIsNeeded.TotalMilliseconds
                                    <= this.ts_TimeDifferenceToLastAddedValue.TotalMilliseconds)
                                {
                                    this.b_UpdateGraphAxis = true;
                                    this.ts_TimeDifferenceToLastAddedValue = new TimeSpan(0);
                                }
                            }
                        }
                        else
                        {
                            if (this.b_UpdatingAxis == false)
                            {
                                this.b_UpdatingAxis = true;
                                this.b_UpdateGraphAxis = true;
                            }
                        }
                    }
                    catch (Exception EVal)
                    {
                        System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                        string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                        ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
                finally
                {
                    this.c1c_Graph.ChartChanged += new EventHandler(this.c1c_Graph_ChartChanged);
                    this.b_UpdatingAxis = false;
                }
            }

        }

        /// <summary>
        /// Centers the X crosshair.
        /// </summary>
        /// <param name="param_ax_Axis">The AXIS.</param>
        private void CenterXCrosshair(C1.Win.C1Chart.Axis param_ax_Axis)
        {
            try
            {

                // A marker size of 0 means the cursor is hidden. It is shown again only when at
                // least one series exists; otherwise all three cursor labels are made transparent.
                if ((this.vl_XCursor.MarkerSize == 0) && (this.c1c_Graph.ChartGroups[0].ChartData.SeriesList.Count > 0))
                {
                    this.vl_YCursor.MarkerSize = 10;
                    this.vl_YCursor.Color = Color.Black;
                    this.vl_YCursor.BackColor = Color.LightSlateGray;
                    this.vl_YCursor.GridLine = true;

                    this.vl_Y1Cursor.MarkerSize = 10;
                    this.vl_Y1Cursor.Color = Color.Black;
                    this.vl_Y1Cursor.BackColor = Color.LightSlateGray;
                    this.vl_Y1Cursor.GridLine = true;


                    this.vl_XCursor.MarkerSize = 10;
                    this.vl_XCursor.Color = Color.Black;
                    this.vl_XCursor.BackColor = Color.LightSlateGray;
                    this.vl_XCursor.GridLine = true;
                    DateTime dt1, dt2;
                    TimeSpan ts;
                    DateTime dtAddValue;

                    dt1 = DateTime.FromOADate(param_ax_Axis.Max);
                    dt2 = DateTime.FromOADate(param_ax_Axis.Min);
                    ts = dt1 - dt2;
                    // The cursor first goes to the middle of the visible time span. Example: an
                    // axis from 10:00 to 10:20 puts it at 10:10.
                    ts = new TimeSpan(ts.Ticks / 2);
                    dtAddValue = dt2 + ts;

                    this.vl_XCursor.NumericValue = dtAddValue.ToOADate();
                    this.PointToClient(Cursor.Position);
                    string strZeit = this.vl_XCursor.DateTimeValue.ToLocalTime().ToString("ddd "
                        + SystemInfo.GetDateFormat + "\n"
                        + SystemInfo.GetTimeFormat);
                    vl_XCursor.Text = strZeit;
                    Int64 i64;
                    i64 = 0;
                    try
                    {
                        // The cursor then snaps to the middle point of the first series. With 2
                        // points or fewer, it uses index 0.
                        if (this.c1c_Graph.ChartGroups[0].ChartData.SeriesList[0].Length > 2)
                        {
                            i64 = this.c1c_Graph.ChartGroups[0].ChartData.SeriesList[0].Length / 2;
                        }
                    }
                    catch
                    {
                    }
                    this.vl_XCursor.DateTimeValue = Convert.ToDateTime(this.c1c_Graph.ChartGroups[0].ChartData.SeriesList[0].X[Convert.ToInt32(i64)]);
                    // The Y value is converted to an integer here, so the cursor's starting height
                    // drops any fractional part.
                    this.vl_YCursor.NumericValue = Convert.ToInt32(this.c1c_Graph.ChartGroups[0].ChartData.SeriesList[0].Y[Convert.ToInt32(i64)]);
                    if (this.c1c_Graph.ChartGroups[0].ChartData.SeriesList[0].Tag != null)
                    {
                        EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cl_t = this.c1c_Graph.ChartGroups[0].ChartData.SeriesList[0].Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
                        if (cl_t != null)
                        {
                            if (cl_t.ModuleProperties != null)
                            {
                                this.vl_XCursor.Text = DateTime.FromOADate(this.vl_XCursor.NumericValue).ToString(cl_t.ModuleProperties.ActualModuleDateTimeFormat);
                                string strDebug = EASYBUSFunctions.Conversions.GetMeasuringValueAsString(this.vl_YCursor.NumericValue, cl_t.ModuleProperties.AnzeigeDecimalPointPosition);
                            }
                        }
                    }
                }
                else
                {
                    this.vl_XCursor.MarkerSize = 0;
                    this.vl_XCursor.Text = "";
                    this.vl_XCursor.Color = Color.Transparent;
                    this.vl_XCursor.BackColor = Color.Transparent;
                    vl_XCursor.GridLine = false;
                    this.vl_YCursor.MarkerSize = 0;
                    this.vl_YCursor.Text = "";
                    this.vl_YCursor.Color = Color.Transparent;
                    this.vl_YCursor.BackColor = Color.Transparent;
                    vl_YCursor.GridLine = false;
                    this.vl_Y1Cursor.MarkerSize = 0;
                    this.vl_Y1Cursor.Text = "";
                    this.vl_Y1Cursor.Color = Color.Transparent;
                    this.vl_Y1Cursor.BackColor = Color.Transparent;
                    vl_Y1Cursor.GridLine = false;
                }
                this.AllowUpdating = true;
            }
            catch (Exception EVal)
            {
                System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);
            }
        }




        #region GraphDarstellung

        /// <summary>
        /// Saves the graph image to file.
        /// </summary>
        /// <param name="param_str_PathAndFilename">The param_str_ path and filename.</param>
        public void SaveGraphViewAsPicture(String param_str_PathAndFilename, ImageFormat param_ImageFormat)
        {
            // Achsen Scroller verbergen
            this.c1c_Graph.ChartArea.AxisY.ScrollBar.Visible = false;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = false;
            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Visible = false;

            // Grafik speichern
            this.c1c_Graph.SaveImage(param_str_PathAndFilename, param_ImageFormat);

            // Achsen Scroller anzeigen
            this.c1c_Graph.ChartArea.AxisY.ScrollBar.Visible = true;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = true;
            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Visible = true;
        }

        public void SaveGraphToFile(String param_str_PathAndFileName)
        {
            this.c1c_Graph.SaveChartToFile(param_str_PathAndFileName);
        }

        public void GetData(out DataTable out_dt_Table)
        {
            out_dt_Table = new DataTable(ModuleTag.ModuleProperties.ModuleName);

            out_dt_Table.Columns.Add("Zeit", typeof(DateTime));
            out_dt_Table.Columns.Add(this.c1c_Graph.ChartArea.AxisY.Text, typeof(Double));
            for (int i32_DataPoint = 0; i32_DataPoint < this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[0].Length; i32_DataPoint++)
            {
                out_dt_Table.Rows.Add(new object[] { (DateTime)this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[0].X[i32_DataPoint], this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[0].Y[i32_DataPoint] });
            }
        }
        #endregion



        private void NameStaticLabels()
        {
            this.NameGraphContextMenu();
            this.NameGraphLayoutForm();
            string str_Rueckgabe;
            XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "Zeit", this.SystemLanguage.ToString(), out str_Rueckgabe);
            this.c1c_Graph.ChartArea.AxisX.Text = str_Rueckgabe;
        }

        private void NameGraphLayoutForm()
        {
            if (this.XMLPathAndFileName != null)
            {
                string str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "ChangeLineColor",
                    this.SystemLanguage.ToString(), out str_Rueckgabe);
                this.gls_GraphLayoutSeletor.ChangeGraphColorButtonText = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "ChangeLineWidth",
                    this.SystemLanguage.ToString(), out str_Rueckgabe);
                this.gls_GraphLayoutSeletor.ChangeLineWidthText = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "ChangeSymbolColor",
                    this.SystemLanguage.ToString(), out str_Rueckgabe);
                this.gls_GraphLayoutSeletor.ChangeSymbolColorButtonText = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "ColorSelection",
                    this.SystemLanguage.ToString(), out str_Rueckgabe);
                this.gls_GraphLayoutSeletor.Text = str_Rueckgabe;
            }
        }

        private void NameGraphContextMenu()
        {
            cms_GraphContextMenue.Name = "cms_GraphContextMenue";
            tsmi_DropDownMenu_Zoom.Name = "tsmi_DropDownMenu_Zoom";
            tsmi_DropDownMenuItem_Zoom_Undo.Name = "tsmi_DropDownMenuItem_Zoom_All";
            tsmi_DropDownMenuItem_Zoom_Auswahl.Name = "tsmi_DropDownMenuItem_Zoom_Auswahl";
            tsmi_DropDownMenuItem_DataLabel.Name = "tsmi_DropDownMenuItem_DataLabel";
            tsmi_DropDownMenuItem_DataLabel_Add.Name = "tsmi_DropDownMenuItem_DataLabel_Add";
            tsmi_DropDownMenuItem_DataLabel_Remove.Name = "tsmi_DropDownMenuItem_DataLabel_Remove";
            tsmi_DropDownMenuItem_DataLabel_Rename.Name = "tsmi_DropDownMenuItem_DataLabel_Rename";
            tsmi_DropDownMenuItem_Zoom_Y.Name = "tsmi_DropDownMenuItem_Zoom_Y";
            tsmi_DropDownMenuItem_Zoom_Y2.Name = "tsmi_DropDownMenuItem_Zoom_Y2";
            tsmi_DropDownMenu_Scale.Name = "tsmi_DropDownMenu_Scale";

            tsmi_DropDownMenuItem_Zoom_MausRadZoom.Name = "tsmi_DropDownMenuItem_Zoom_MausRadZoom";
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_X.Name = "tsmi_DropDownMenuItem_Zoom_MausRadZoom_X";
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y.Name = "tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y";
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2.Name = "tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2";
            tsmi_DropDownMenuItem_PrintChart.Name = "tsmi_DropDownMenuItem_PrintChart";

            if (this.XMLPathAndFileName != null)
            {
                cms_GraphContextMenue.Text = "cms_GraphContextMenue";
                String str_Rueckgabe;
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenu_Zoom.Name,
                   this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenu_Zoom.Text = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenuItem_Zoom_Undo.Name,
                   this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenuItem_Zoom_Undo.Text = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenuItem_Zoom_Auswahl.Name,
                   this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenuItem_Zoom_Auswahl.Text = str_Rueckgabe;

                //DataLabel
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenuItem_DataLabel.Name,
                   this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenuItem_DataLabel.Text = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenuItem_DataLabel_Add.Name,
                   this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenuItem_DataLabel_Add.Text = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenuItem_DataLabel_Remove.Name,
                   this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenuItem_DataLabel_Remove.Text = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenuItem_DataLabel_Rename.Name,
                   this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenuItem_DataLabel_Rename.Text = str_Rueckgabe;

                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenuItem_Zoom_MausRadZoom.Name,
                      this.SystemLanguage.ToString(), out str_Rueckgabe);
                this.tsmi_DropDownMenuItem_Zoom_MausRadZoom.Text = str_Rueckgabe;
                tsmi_DropDownMenuItem_Zoom_Y.Text = tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y.Text = "Y";
                tsmi_DropDownMenuItem_Zoom_Y2.Text = tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2.Text = "Y2";
                tsmi_DropDownMenuItem_Zoom_MausRadZoom_X.Text = "X";
                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenu_Scale.Name,
                      this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenu_Scale.Text = str_Rueckgabe;


                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, tsmi_DropDownMenuItem_PrintChart.Name,
                         this.SystemLanguage.ToString(), out str_Rueckgabe);
                tsmi_DropDownMenuItem_PrintChart.Text = str_Rueckgabe;
            }
        }

        private void InitializeGraphContextMenu()
        {
            cms_GraphContextMenue = new ContextMenuStrip();
            tsmi_DropDownMenu_Zoom = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_DataLabel = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_MausRadZoom = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_Auswahl = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_Undo = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_Y = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_Y2 = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_Y.CheckOnClick = true;
            tsmi_DropDownMenuItem_Zoom_Y2.CheckOnClick = true;
            tsmi_DropDownMenu_Scale = new ToolStripMenuItem();

            tsmi_DropDownMenuItem_Zoom_MausRadZoom_X = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2 = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_X.CheckOnClick = true;
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y.CheckOnClick = true;
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2.CheckOnClick = true;

            tsmi_DropDownMenuItem_DataLabel_Add = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_DataLabel_Remove = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_DataLabel_Rename = new ToolStripMenuItem();
            tsmi_DropDownMenuItem_PrintChart = new ToolStripMenuItem();

            tsmi_DropDownMenuItem_DataLabel.DropDownItems.AddRange(new ToolStripItem[]{
             tsmi_DropDownMenuItem_DataLabel_Remove,
             tsmi_DropDownMenuItem_DataLabel_Rename      
            });

            tsmi_DropDownMenu_Zoom.DropDownItems.AddRange(new ToolStripItem[] {
            tsmi_DropDownMenuItem_Zoom_Auswahl, 
            tsmi_DropDownMenuItem_Zoom_Undo,
            tsmi_DropDownMenuItem_Zoom_Y,
            tsmi_DropDownMenuItem_Zoom_Y2
            });




            tsmi_DropDownMenuItem_Zoom_MausRadZoom.DropDownItems.AddRange(new ToolStripItem[] {
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_X,
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y,
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2
            });
            cms_GraphContextMenue.Items.AddRange(new ToolStripItem[]
            {
                    tsmi_DropDownMenuItem_DataLabel_Add,
                    tsmi_DropDownMenuItem_DataLabel,
                    tsmi_DropDownMenu_Zoom,
                    tsmi_DropDownMenuItem_Zoom_MausRadZoom,
                    tsmi_DropDownMenu_Scale,
                    tsmi_DropDownMenuItem_PrintChart
            });
            this.c1c_Graph.ContextMenuStrip = cms_GraphContextMenue;
            cms_GraphContextMenue.Opened += new EventHandler(this.cms_Opened);
            cms_GraphContextMenue.Closing += new ToolStripDropDownClosingEventHandler(this.evf_ContextMenue_Closing);
            cms_GraphContextMenue.MouseLeave += new EventHandler(this.MouseLeave);
            this.tsmi_DropDownMenu_Zoom.MouseLeave += new EventHandler(this.MouseLeave);
            this.tsmi_DropDownMenu_Scale.MouseLeave += new EventHandler(this.MouseLeave);
            this.tsmi_DropDownMenuItem_Zoom_Auswahl.MouseLeave += new EventHandler(this.MouseLeave);
            this.tsmi_DropDownMenuItem_Zoom_Undo.MouseLeave += new EventHandler(this.MouseLeave);

            this.tsmi_DropDownMenuItem_DataLabel_Add.Click += new EventHandler(this.tsmi_DropDownMenuItem_DataLabel_Add_Click);
            this.tsmi_DropDownMenuItem_DataLabel_Remove.Click += new EventHandler(this.tsmi_DropDownMenuItem_DataLabel_Remove_Click);
            this.tsmi_DropDownMenuItem_DataLabel_Rename.Click += new EventHandler(this.tsmi_DropDownMenuItem_DataLabel_Rename_Click);

            this.tsmi_DropDownMenuItem_Zoom_Auswahl.Click += new EventHandler(this.tsmi_DropDownMenuItem_Zoom_Auswahl_Click);
            this.tsmi_DropDownMenuItem_Zoom_Undo.Click += new EventHandler(this.tsmi_DropDownMenuItem_Zoom_Undo_Click);

            this.tsmi_DropDownMenuItem_Zoom_Y.Click += new EventHandler(this.tsmi_DropDownMenuItem_Zoom_Y_Click);
            this.tsmi_DropDownMenuItem_Zoom_Y2.Click += new EventHandler(this.tsmi_DropDownMenuItem_Zoom_Y2_Click);
            this.tsmi_DropDownMenu_Scale.Click += new EventHandler(this.tsmi_DropDownMenu_Scale_Click);
            this.tsmi_DropDownMenuItem_PrintChart.Click += new EventHandler(this.tsmi_DropDownMenuItem_PrintChart_Click);


            NameGraphContextMenu();

            this.tsmi_DropDownMenuItem_Zoom_Y2.Checked = true;
            this.tsmi_DropDownMenuItem_Zoom_Y.Checked = true;

            tsmi_DropDownMenuItem_Zoom_MausRadZoom_X.Checked = true;
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y.Checked = true;
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2.Checked = true;
        }


        private void tsmi_DropDownMenuItem_PrintChart_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi.Owner.GetType() == typeof(ContextMenuStrip))
            {
                ContextMenuStrip cms = tsmi.Owner as ContextMenuStrip;
                cms.Close();
            }
            else
            {
                this.cms_GraphContextMenue.Close();
            }
            Application.DoEvents();

            this.PrintChartDialog(true);
        }

        private void tsmi_DropDownMenu_Scale_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi.Owner.GetType() == typeof(ContextMenuStrip))
            {
                ContextMenuStrip cms = tsmi.Owner as ContextMenuStrip;
                cms.Close();
            }
            else
            {
                this.cms_GraphContextMenue.Close();
            }
            Application.DoEvents();

            ModulAnsicht.SkalierungsAuswahl Auswahl = new ModulAnsicht.SkalierungsAuswahl();
            Auswahl.evh_DisableUserAxisScale += new EventHandler(this.Auswahl_evh_DisableUserAxisScale);
            Auswahl.XMLPathAndFileName = this.XMLPathAndFileName;
            Auswahl.SystemLanguage = this.SystemLanguage;
            string[] Achsen = new string[0];
            if (this.c1c_Graph.ChartArea.AxisY.Visible == true)
            {
                Array.Resize<string>(ref Achsen, Achsen.Length + 1);
                Achsen[Achsen.Length - 1] = this.c1c_Graph.ChartArea.AxisY.Text;

            }
            if (this.c1c_Graph.ChartArea.AxisY2.Visible == true)
            {
                Array.Resize<string>(ref Achsen, Achsen.Length + 1);
                Achsen[Achsen.Length - 1] = this.c1c_Graph.ChartArea.AxisY2.Text;
                Auswahl.MaxY2Value = this.c1c_Graph.ChartArea.AxisY2.Max;
                Auswahl.MinY2Value = this.c1c_Graph.ChartArea.AxisY2.Min;
            }
            Auswahl.MaxYValue = this.c1c_Graph.ChartArea.AxisY.Max;
            Auswahl.MinYValue = this.c1c_Graph.ChartArea.AxisY.Min;
            Auswahl.YAxisText = Achsen;
            Auswahl.MinTimeValue = DateTime.FromOADate(this.c1c_Graph.ChartArea.AxisX.Min);
            Auswahl.MaxTimeValue = DateTime.FromOADate(this.c1c_Graph.ChartArea.AxisX.Max);
            if (Auswahl.ShowDialog() == DialogResult.OK)
            {
                // AutoRange from the dialog becomes the user-set flag that stops AddValue from
                // rescaling the axes.
                this.b_MinAndMaxWasSetByUser = Auswahl.AutoRange;

                this.c1c_Graph.ChartArea.AxisX.ScrollBar.Scale = 1;
                this.c1c_Graph.ChartArea.AxisY.ScrollBar.Scale = 1;
                this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Scale = 1;

                this.c1c_Graph.ChartArea.AxisY.SetMinMax(Auswahl.MinYValue, Auswahl.MaxYValue);
                this.c1c_Graph.ChartArea.AxisY.ScrollBar.Min = Auswahl.MinYValue;
                this.c1c_Graph.ChartArea.AxisY.ScrollBar.Max = Auswahl.MaxYValue;

                this.c1c_Graph.ChartArea.AxisY2.SetMinMax(Auswahl.MinY2Value, Auswahl.MaxY2Value);
                this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Min = Auswahl.MinY2Value;
                this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Max = Auswahl.MaxY2Value;

                DateTime dt_Min = Auswahl.MinTimeValue;
                DateTime dt_Max = Auswahl.MaxTimeValue;

                this.c1c_Graph.ChartArea.AxisX.SetMinMax(dt_Min.ToOADate(), dt_Max.ToOADate());
                this.c1c_Graph.ChartArea.AxisX.ScrollBar.Min = dt_Min.ToOADate();
                this.c1c_Graph.ChartArea.AxisX.ScrollBar.Max = dt_Max.ToOADate();
                // The chosen Y range is saved so Application_Idle can apply it again the next time
                // the control is set up.
                this.dblYAchsenSkalierungMax = this.c1c_Graph.ChartArea.AxisY.Max;
                this.dblYAchsenSkalierungMin = this.c1c_Graph.ChartArea.AxisY.Min;
                this.b_UpdateGraphAxis = true;
                this.UpdateAlarmZones();
            }
            Auswahl.evh_DisableUserAxisScale -= new EventHandler(this.Auswahl_evh_DisableUserAxisScale);
        }


        void Auswahl_evh_DisableUserAxisScale(object sender, EventArgs e)
        {
            // The scaling dialog raises this event with the dialog wrapped in an object array, not
            // passed directly as the sender.
            ModulAnsicht.SkalierungsAuswahl lsaSender = ((object[])sender)[0] as ModulAnsicht.SkalierungsAuswahl;
            if (this.ModuleTag != null)
            {
                this.b_MinAndMaxWasSetByUser = false;

                if (this.ModuleTag.ModuleProperties.MaxDisplayRange != -999999.999999)
                {
                    // The margin is (Max - |Min|) / 10. Example: display range -20 to 80 gives (80
                    // - 20) / 10 = 6, so the axis runs from -26 to 86.
                    double dbl_MaxMinusMin = this.ModuleTag.ModuleProperties.MaxDisplayRange - Math.Abs(this.ModuleTag.ModuleProperties.MinDisplayRange);
                    dbl_MaxMinusMin = dbl_MaxMinusMin / 10;
                    lsaSender.MinYValue = this.ModuleTag.ModuleProperties.MinDisplayRange - dbl_MaxMinusMin;
                    lsaSender.MaxYValue = this.ModuleTag.ModuleProperties.MaxDisplayRange + dbl_MaxMinusMin;
                    this.c1c_Graph.ChartArea.AxisY.SetMinMax(lsaSender.MinYValue, lsaSender.MaxYValue);
                }
                else
                {
                    // AutoMin and AutoMax are switched on briefly so the chart computes limits
                    // from the data. They are switched off again before the padded range is
                    // applied.
                    this.c1c_Graph.ChartArea.AxisY.AutoMax = true;
                    this.c1c_Graph.ChartArea.AxisY.AutoMin = true;
                    double dbl_MaxMinusMin = this.c1c_Graph.ChartArea.AxisY.Max - Math.Abs(this.c1c_Graph.ChartArea.AxisY.Min);
                    dbl_MaxMinusMin = dbl_MaxMinusMin / 10;
                    lsaSender.MinYValue = this.c1c_Graph.ChartArea.AxisY.Min - dbl_MaxMinusMin;
                    lsaSender.MaxYValue = this.c1c_Graph.ChartArea.AxisY.Max + dbl_MaxMinusMin;
                    this.c1c_Graph.ChartArea.AxisY.AutoMax = false;
                    this.c1c_Graph.ChartArea.AxisY.AutoMin = false;
                    this.c1c_Graph.ChartArea.AxisY.SetMinMax(lsaSender.MinYValue, lsaSender.MaxYValue);


                    this.c1c_Graph.ChartArea.AxisY2.AutoMax = true;
                    this.c1c_Graph.ChartArea.AxisY2.AutoMin = true;
                    dbl_MaxMinusMin = this.c1c_Graph.ChartArea.AxisY2.Max - Math.Abs(this.c1c_Graph.ChartArea.AxisY2.Min);
                    dbl_MaxMinusMin = dbl_MaxMinusMin / 10;
                    lsaSender.MinY2Value = this.c1c_Graph.ChartArea.AxisY2.Min - dbl_MaxMinusMin;
                    lsaSender.MaxY2Value = this.c1c_Graph.ChartArea.AxisY2.Max + dbl_MaxMinusMin;
                    this.c1c_Graph.ChartArea.AxisY2.AutoMax = false;
                    this.c1c_Graph.ChartArea.AxisY2.AutoMin = false;
                    this.c1c_Graph.ChartArea.AxisY2.SetMinMax(lsaSender.MinY2Value, lsaSender.MaxY2Value);
                }

                // The time range starts inverted so the first series sets both ends. Each series
                // widens it to 5 s before its first point and 5 s after its last. A series that
                // cannot be read is skipped.
                DateTime dt_Min = new DateTime(9999, 12, 31, 23, 59, 59);
                DateTime dt_Max = new DateTime(1, 1, 1, 0, 0, 0);
                for (short k = 0; k < this.c1c_Graph.ChartGroups.Count; k++)
                {
                    for (short i = 0; i < this.c1c_Graph.ChartGroups[k].ChartData.SeriesList.Count; i++)
                    {
                        try
                        {
                            ChartDataSeries cds = this.c1c_Graph.ChartGroups[k].ChartData.SeriesList[i];
                            if (dt_Min > ((DateTime)cds.X[0]).AddSeconds(-5))
                            {
                                DateTime dt_Tmp = (DateTime)cds.X[0];
                                dt_Min = dt_Tmp.AddSeconds(-5);
                            }
                            if (dt_Max < ((DateTime)cds.X[cds.X.Length - 1]).AddSeconds(5))
                            {
                                dt_Max = ((DateTime)cds.X[cds.X.Length - 1]).AddSeconds(5);
                            }
                        }
                        catch
                        {
                        }
                    }

                }
                lsaSender.MinTimeValue = dt_Min;
                lsaSender.MaxTimeValue = dt_Max;
            }
        }
        private void tsmi_DropDownMenuItem_Zoom_Y2_Click(object sender, EventArgs e)
        {
            if (this.tsmi_DropDownMenuItem_Zoom_Y2.Checked == true)
            {
                this.c1c_Graph.Interaction.Actions["Zoom"].Axis |= AxisFlagEnum.AxisY2;
            }
            else
            {
                this.c1c_Graph.Interaction.Actions["Zoom"].Axis &= ~AxisFlagEnum.AxisY2;
            }
        }
        private void tsmi_DropDownMenuItem_Zoom_Y_Click(object sender, EventArgs e)
        {
            if (this.tsmi_DropDownMenuItem_Zoom_Y.Checked == true)
            {
                this.c1c_Graph.Interaction.Actions["Zoom"].Axis |= AxisFlagEnum.AxisY;
            }
            else
            {
                this.c1c_Graph.Interaction.Actions["Zoom"].Axis &= ~AxisFlagEnum.AxisY;
            }
        }

        private void tsmi_DropDownMenuItem_DataLabel_Rename_Click(object sender, EventArgs e)
        {
            RichTextBox rtb_LabelText = new RichTextBox();
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            if (tsmi.OwnerItem.Tag != null)
            {
                int i = Convert.ToInt32(tsmi.OwnerItem.Tag);
                if (i >= 0)
                {
                    Label lbl = this.c1c_Graph.ChartLabels[i];
                    rtb_LabelText.Leave += new EventHandler(this._rtb_LabelText_Leave);
                    rtb_LabelText.LostFocus += new EventHandler(this._rtb_LabelText_LostFocus);
                    this.c1c_Graph.Controls.Add(rtb_LabelText);

                    rtb_LabelText.Text = lbl.Text;
                    rtb_LabelText.Width = lbl.Size.Width;
                    rtb_LabelText.Height = lbl.Size.Height;
                    rtb_LabelText.Top = lbl.Location.Y;
                    rtb_LabelText.Left = lbl.Location.X;
                    rtb_LabelText.Tag = lbl;
                    rtb_LabelText.SelectedText = "";
                    rtb_LabelText.SelectionStart = 0;
                    rtb_LabelText.SelectionLength = 0;
                    rtb_LabelText.ScrollToCaret();
                    rtb_LabelText.Select();
                    rtb_LabelText.Focus();
                    this.AllowUpdating = true;
                }
            }
        }



        private void tsmi_DropDownMenuItem_Zoom_Undo_Click(object sender, System.EventArgs e)
        {
            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Scale = 1;
            this.c1c_Graph.ChartArea.AxisY.ScrollBar.Scale = 1;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Scale = 1;
            this.b_UpdateMinAndMaxValue = true;
            this.b_ZoomAction = true;
            this.AllowUpdating = true;
        }

        private void c1c_Graph_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_X.Checked == true)
                {
                    // Each wheel notch changes the scrollbar scale of every checked axis by 0.01
                    // in either direction.
                    this.c1c_Graph.ChartArea.AxisX.ScrollBar.Scale += 0.01;
                }
                if (this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y.Checked == true)
                {
                    this.c1c_Graph.ChartArea.AxisY.ScrollBar.Scale += 0.01;
                }
                if (this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2.Checked == true)
                {
                    this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Scale += 0.01;
                }
            }
            else
            {
                if (this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_X.Checked == true)
                {
                    this.c1c_Graph.ChartArea.AxisX.ScrollBar.Scale -= 0.01;
                }
                if (this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y.Checked == true)
                {
                    this.c1c_Graph.ChartArea.AxisY.ScrollBar.Scale -= 0.01;
                }
                if (this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2.Checked == true)
                {
                    this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Scale -= 0.01;

                }
            }
            this.b_UpdateMinAndMaxValue = true;
            this.b_ZoomAction = true;
        }



        private void tsmi_DropDownMenuItem_Zoom_Auswahl_Click(object sender, EventArgs e)
        {
            this.tsmi_DropDownMenuItem_Zoom_Auswahl.Checked = !this.tsmi_DropDownMenuItem_Zoom_Auswahl.Checked;
            this.c1c_Graph.Interaction.Enabled = this.tsmi_DropDownMenuItem_Zoom_Auswahl.Checked;
            if (this.c1c_Graph.Interaction.Enabled == true)
            {
                this.Cursor = Cursors.Cross;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
            this.b_UpdateMinAndMaxValue = true;
            this.b_ZoomAction = true;
        }

        private void tsmi_DropDownMenuItem_DataLabel_Remove_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ContextMenuStrip cms = (ContextMenuStrip)tsmi.OwnerItem.GetCurrentParent();
            Point pnt = this.PointToClient(new Point(cms.Bounds.X, cms.Bounds.Y));
            this.RemoveLabelFromChart(pnt);
        }

        private void tsmi_DropDownMenuItem_DataLabel_Add_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
                ContextMenuStrip cms = (ContextMenuStrip)tsmi.GetCurrentParent();

                cms.Close();
                Application.DoEvents();

                Point pnt = this.PointToClient(new Point(cms.Bounds.X, cms.Bounds.Y));
                this.AddLabelToChart(pnt);
            }
        }

        private void cms_Opened(object sender, EventArgs e)
        {
            Point pnt_Mouse = Cursor.Position;
            Point pnt_MousePos = new Point(pnt_Mouse.X, Cursor.Position.Y);
            // Whether the menu shows the label commands or "Add label" depends on where it was
            // opened. Right-clicking inside a label shows the label submenu, and the label's index
            // is kept in its Tag for renaming.
            if (ClickedIntoDataLabel(this.PointToClient(pnt_MousePos)) >= 0)
            {
                tsmi_DropDownMenuItem_DataLabel.Tag = ClickedIntoDataLabel(this.PointToClient(pnt_MousePos));
            }
            ((ContextMenuStrip)sender).Left = pnt_MousePos.X - 8;
            ((ContextMenuStrip)sender).Top = pnt_MousePos.Y - 8;
            if (((ContextMenuStrip)sender) == cms_GraphContextMenue)
            {
                if (ClickedIntoDataLabel(this.PointToClient(pnt_MousePos)) >= 0)
                {
                    // The menu is rebuilt only when the kind of menu changes, so items are not
                    // cleared again on every opening.
                    if (!cms_GraphContextMenue.Items.Contains(this.tsmi_DropDownMenuItem_DataLabel))
                    {
                        this.cms_GraphContextMenue.Items.Clear();
                        cms_GraphContextMenue.Items.AddRange(new ToolStripItem[]
                                    {
                                            this.tsmi_DropDownMenuItem_DataLabel,
                                            this.tsmi_DropDownMenu_Zoom,
                                            this.tsmi_DropDownMenuItem_Zoom_MausRadZoom,
                                                    this.tsmi_DropDownMenu_Scale,
                                            this.tsmi_DropDownMenuItem_PrintChart
                                    });
                    }

                }
                else
                {
                    if (cms_GraphContextMenue.Items.Contains(this.tsmi_DropDownMenuItem_DataLabel))
                    {
                        this.cms_GraphContextMenue.Items.Clear();
                        cms_GraphContextMenue.Items.AddRange(new ToolStripItem[]
                                    {      this.tsmi_DropDownMenuItem_DataLabel_Add,
                                           this.tsmi_DropDownMenu_Zoom,
                                            this.tsmi_DropDownMenuItem_Zoom_MausRadZoom,
                                                     this.tsmi_DropDownMenu_Scale,
                                            this.tsmi_DropDownMenuItem_PrintChart
                                    });
                    }
                }
            }

            //All remove dropDown Items
            tsmi_DropDownMenuItem_Zoom_MausRadZoom.DropDownItems.Clear();
            // The zoom submenus are rebuilt every time the menu opens, so they only offer axes
            // that are currently visible.
            tsmi_DropDownMenu_Zoom.DropDownItems.Clear();

            if (this.c1c_Graph.ChartArea.AxisY.Visible == true)
            {
                tsmi_DropDownMenu_Zoom.DropDownItems.AddRange(new ToolStripItem[]{
                        this.tsmi_DropDownMenuItem_Zoom_Auswahl,
                        this.tsmi_DropDownMenuItem_Zoom_Undo,
                        this.tsmi_DropDownMenuItem_Zoom_Y,
                });
                tsmi_DropDownMenuItem_Zoom_MausRadZoom.DropDownItems.AddRange(new ToolStripItem[]{
                        this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_X,
                        this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y,
                });
            }
            if (this.c1c_Graph.ChartArea.AxisY2.Visible == true)
            {
                tsmi_DropDownMenuItem_Zoom_MausRadZoom.DropDownItems.AddRange(new ToolStripItem[]{
                      this.tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2
                    });
                tsmi_DropDownMenu_Zoom.DropDownItems.AddRange(new ToolStripItem[]{
                this.tsmi_DropDownMenuItem_Zoom_Y2
                });
            }
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y.Text = tsmi_DropDownMenuItem_Zoom_Y.Text = this.c1c_Graph.ChartArea.AxisY.Text;
            tsmi_DropDownMenuItem_Zoom_MausRadZoom_Y2.Text = tsmi_DropDownMenuItem_Zoom_Y2.Text = this.c1c_Graph.ChartArea.AxisY2.Text;


        }

        private bool IsObjectSelected(object param_o_Object, Point param_pt_MousePosition)
        {
            bool val = false;
            if (param_o_Object is ContextMenuStrip)
            {
                ContextMenuStrip cms = (ContextMenuStrip)param_o_Object;

                if (cms.Visible == true)
                {

                    // A 4×4 pixel box around the mouse is tested against the menu and then,
                    // recursively, its submenus. The menu is kept open while the pointer is over
                    // any of them.
                    if (cms.Bounds.IntersectsWith(
                                            new Rectangle(
                                            param_pt_MousePosition.X - 2,
                                            param_pt_MousePosition.Y - 2,
                                            4,
                                            4)
                                            ) == false)
                    {
                        foreach (object obj in cms.Items)
                        {
                            if (val == true)
                            {
                                break;
                            }
                            val = IsObjectSelected(obj, param_pt_MousePosition);
                        }
                    }
                    else
                    {
                        val = true;
                    }

                }
            }
            else if (param_o_Object is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)param_o_Object;

                if (tsmi.Visible == true)
                {

                    if (tsmi.Owner.Bounds.IntersectsWith(
                                            new Rectangle(
                                            param_pt_MousePosition.X - 2,
                                            param_pt_MousePosition.Y - 2,
                                            4,
                                            4)
                                            ) == false)
                    {
                        if (tsmi.DropDownItems.Count > 0)
                        {
                            foreach (object obj in tsmi.DropDownItems)
                            {
                                if (val == true)
                                {
                                    break;
                                }
                                val = IsObjectSelected(obj, param_pt_MousePosition);
                            }
                        }
                    }
                    else
                    {
                        val = true;
                    }

                }
            }
            else if (param_o_Object is ToolStripDropDownMenu)
            {

                ToolStripDropDownMenu tsmi = (ToolStripDropDownMenu)param_o_Object;

                if (tsmi.Visible == true)
                {

                    if (tsmi.Bounds.IntersectsWith(
                                            new Rectangle(
                                            param_pt_MousePosition.X - 2,
                                            param_pt_MousePosition.Y - 2,
                                            4,
                                            4)
                                            ) == false)
                    {

                        if (tsmi.Items.Count > 0)
                        {
                            foreach (object obj in tsmi.Items)
                            {
                                if (val == true)
                                {
                                    break;
                                }
                                val = IsObjectSelected(obj, param_pt_MousePosition);
                            }
                        }
                    }
                    else
                    {
                        val = true;
                    }
                }

            }
            else if (param_o_Object is ToolStripSeparator)
            {

            }
            else if (param_o_Object is ToolStripComboBox)
            {

                ToolStripComboBox tscb = (ToolStripComboBox)param_o_Object;

                if (tscb.Visible == true)
                {

                    if (tscb.GetCurrentParent().Bounds.IntersectsWith(
                                            new Rectangle(
                                            param_pt_MousePosition.X - 2,
                                            param_pt_MousePosition.Y - 2,
                                            4,
                                            4)
                                            ) == true)
                    {
                        val = true;
                    }
                }
            }

            return (val);
        }

        private bool CloseMenu(object param_o_MenuItem)
        {
            bool b_Closed = false;
            if (param_o_MenuItem is ContextMenuStrip)
            {
                ContextMenuStrip cms = (ContextMenuStrip)param_o_MenuItem;
                cms.Close(ToolStripDropDownCloseReason.CloseCalled);
                b_Closed = true;
            }
            else if (param_o_MenuItem is ToolStripDropDownMenu)
            {
                ToolStripDropDownMenu tdsmi = (ToolStripDropDownMenu)param_o_MenuItem;
                tdsmi.Close();
                // Closing a submenu also closes its owners up to the context menu.
                b_Closed = this.CloseMenu(tdsmi.OwnerItem);
            }
            else if (param_o_MenuItem is ToolStripDropDownItem)
            {
                ToolStripDropDownItem tdsmi = (ToolStripDropDownItem)param_o_MenuItem;
                b_Closed = this.CloseMenu(tdsmi.GetCurrentParent());
            }
            return (b_Closed);
        }
        private void MouseLeave(object sender, EventArgs e)
        {
            Point pnt_Mouse = Cursor.Position;
            Point pnt_MousePos = new Point(pnt_Mouse.X, Cursor.Position.Y);

            bool b_IsObjectSelected = IsObjectSelected(sender, pnt_MousePos);
            if (b_IsObjectSelected == false)
            {

                CloseMenu(sender);
            }
        }

        private void evf_ContextMenue_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            Point pnt_Mouse = Cursor.Position;
            Point pnt_MousePos = new Point(pnt_Mouse.X, Cursor.Position.Y);
        }



        private void c1c_Graph_Scroll(object sender, ScrollEventArgs e)
        {
            this.b_UpdateMinAndMaxValue = true;
            this.AllowUpdating = true;
        }

        void c1c_Graph_SizeChanged(object sender, EventArgs e)
        {
            this.b_UpdateMinAndMaxValue = true;
            this.b_ZoomAction = true;
            this.AllowUpdating = true;
        }

        void GraphAnzeige_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                this.b_UpdateGraphAxis = true;
                this.b_UpdateMinAndMaxValue = true;
                this.AllowUpdating = true;
            }
        }

        private string[] SortedAxes(EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] param_ModuleTag, string[] param_str_arr_AchsenIndex)
        {
            int[] index = new int[param_str_arr_AchsenIndex.Length];

            foreach (EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag clt in param_ModuleTag)
            {
                for (int k = 0; k < param_str_arr_AchsenIndex.Length; k++)
                {
                    if (clt.ModuleProperties.AnzeigeMessEinheit.ToString() == param_str_arr_AchsenIndex[k])
                    {
                        // Counts how many modules use each axis unit. After the ascending sort and
                        // the reversal below, the unit used most comes first and takes the primary
                        // Y axis.
                        index[k]++;
                    }
                }
            }
            // Index wird sortiert
            int[] sortIndex = Sort.BubbleSort.SortedListIndex(index);
            // Je mehr Messarten die selbe Achse benutzen desto hoeher wird sie sortiert
            string[] rueckgabe = new string[param_str_arr_AchsenIndex.Length];
            for (int k = 0; k < param_str_arr_AchsenIndex.Length; k++)
            {
                rueckgabe[k] = param_str_arr_AchsenIndex[sortIndex[k]];
            }
            Array.Reverse(rueckgabe);
            return (rueckgabe);
        }

        public void AddDataSource(System.Data.DataSet param_DataSet, EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag[] param_ModuleTag, string[] param_str_arr_AchsenIndex)
        {

            string[] strAchsen = SortedAxes(param_ModuleTag, param_str_arr_AchsenIndex);
            //Hide Y2 Axis:
            this.c1c_Graph.ChartArea.AxisY2.Visible = false;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = false;

            if (param_DataSet.Tables.Count > 0)
            {
                this.c1c_Graph.ChartGroups[0].Stacked = false;
                this.c1c_Graph.DataSource = param_DataSet;
                //Get DataSeries:

                ChartDataSeriesCollection cdscl_First = this.c1c_Graph.ChartGroups[0].ChartData.SeriesList;
                ChartDataSeriesCollection cdscl_Second = this.c1c_Graph.ChartGroups[1].ChartData.SeriesList;
                cdscl_First.RemoveAll();
                cdscl_Second.RemoveAll();

                double minY = 9999;
                double maxY = -1999;
                double minY2 = 9999;
                double maxY2 = -1999;
                double maxX = 0;
                double minX = 99999;
                for (short k = 0; k < param_DataSet.Tables.Count; k++)
                {
                    // Every three columns after the first count as one measurement. Example: 7
                    // columns give (7 - 1) / 3 = 2.
                    int index = (param_DataSet.Tables[k].Columns.Count - 1) / 3;
                    if (param_DataSet.Tables[k].Rows.Count > 0)
                    {
                        this.c1c_Graph.Legend.Visible = true;
                        for (int i = 0; i < index; i++)
                        {
                            string str_MesseinheitenName = EASYBUSFunctions.Functions.GetUnitString(param_ModuleTag[k].ModuleProperties.AnzeigeMessEinheit, this.SystemLanguage);
                            string str_Messeinheit = EASYBUSFunctions.Functions.GetMeasurmentString(param_ModuleTag[k].ModuleProperties.AnzeigeMessArt, this.SystemLanguage);

                            if (param_DataSet.Tables[k].Columns.Contains("Messwert"))
                            {
                                // Series with the most common unit go to group 0 and the Y axis.
                                // All others go to group 1 and the Y2 axis, whose title collects
                                // their units separated by " / ".
                                if (strAchsen[0].ToString() == param_ModuleTag[k].ModuleProperties.AnzeigeMessEinheit.ToString())
                                {
                                    if (str_MesseinheitenName != "")
                                    {
                                        this.c1c_Graph.ChartArea.AxisY.Text = str_Messeinheit + " [" + str_MesseinheitenName + "]";
                                    }
                                    else
                                    {
                                        this.c1c_Graph.ChartArea.AxisY.Text = str_Messeinheit;
                                    }



                                    ds = cdscl_First.AddNewSeries();
                                    this.ds.Label = "";
                                    if (param_ModuleTag[k].ModuleProperties.ModuleName != "")
                                    {
                                        this.ds.Label += param_ModuleTag[k].ModuleProperties.ModuleName + "\n";
                                    }
                                    String strAdress = "Adresse";
                                    XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "Adresse",
                                        this.SystemLanguage.ToString(), out strAdress);
                                    this.ds.Label += "(" + EASYBUSFunctions.Conversions.GetIDNumberAsString((int)param_ModuleTag[k].ModuleProperties.IDNumber)
                                        + " - " + strAdress + ": " + param_ModuleTag[k].ModuleProperties.Address.ToString()
                                        + " ) ";
                                    this.ds.Label += param_ModuleTag[k].ModuleProperties.ModuleType + "\n";

                                    if (str_Messeinheit != "" && str_Messeinheit != " ")
                                    {
                                        this.ds.Label += str_Messeinheit + " ";
                                    }
                                    if (str_MesseinheitenName != "" && str_MesseinheitenName != " ")
                                    {
                                        this.ds.Label += "[" + str_MesseinheitenName + "]";
                                    }

                                    this.ds.X.DataField = param_DataSet.Tables[k].TableName + ".Zeit";
                                    this.ds.Y.DataField = param_DataSet.Tables[k].TableName + ".Messwert";

                                    if (minY > ds.MinY)
                                    {
                                        minY = ds.MinY;
                                    }
                                    if (maxY < ds.MaxY)
                                    {
                                        maxY = ds.MaxY;
                                    }
                                    // 5 % is added outside the data range, also for negative
                                    // limits. When a limit is 0, 5 % of the opposite limit is used
                                    // instead. Example: MinY 0 and MaxY 200 give a lower limit of -10.
                                    if (minY >= ds.MinY)
                                    {
                                        if (ds.MinY != 0)
                                        {
                                            minY = ds.MinY - Math.Abs(ds.MinY * 0.05F);
                                        }
                                        else
                                        {
                                            minY = ds.MinY - Math.Abs(maxY * 0.05F);
                                        }
                                    }
                                    if (maxY <= ds.MaxY)
                                    {
                                        if (ds.MaxY != 0)
                                        {
                                            maxY = ds.MaxY + Math.Abs(ds.MaxY * 0.05F);
                                        }
                                        else
                                        {
                                            maxY = ds.MaxY + Math.Abs(minY * 0.05F);
                                        }
                                    }


                                }
                                else
                                {
                                    if ((strAchsen.Length == 2) || (this.c1c_Graph.ChartArea.AxisY2.Text == "Y2"))
                                    {
                                        if (str_MesseinheitenName != "")
                                        {
                                            this.c1c_Graph.ChartArea.AxisY2.Text = str_Messeinheit
                                                + " [" + str_MesseinheitenName + "]";
                                        }
                                        else
                                        {
                                            this.c1c_Graph.ChartArea.AxisY2.Text = str_Messeinheit;
                                        }
                                    }
                                    else if (!(this.c1c_Graph.ChartArea.AxisY2.Text).Contains(str_Messeinheit + " [" + str_MesseinheitenName + "]"))
                                    {
                                        if (str_MesseinheitenName != "")
                                        {
                                            this.c1c_Graph.ChartArea.AxisY2.Text += " / "
                                                + str_Messeinheit + " [" + str_MesseinheitenName + "]";
                                        }
                                        else if (str_Messeinheit != "")
                                        {
                                            this.c1c_Graph.ChartArea.AxisY2.Text += " / "
                                                + str_Messeinheit;
                                        }
                                    }

                                    ds = cdscl_Second.AddNewSeries();
                                    this.ds.Label = "";
                                    if (param_ModuleTag[k].ModuleProperties.ModuleName != "")
                                    {
                                        this.ds.Label += param_ModuleTag[k].ModuleProperties.ModuleName + "\n";
                                    }
                                    String strAdress = "Adresse";
                                    XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "Adresse",
                                        this.SystemLanguage.ToString(), out strAdress);
                                    this.ds.Label += "(" + EASYBUSFunctions.Conversions.GetIDNumberAsString((int)param_ModuleTag[k].ModuleProperties.IDNumber)
                                        + " - " + strAdress + ": " + param_ModuleTag[k].ModuleProperties.Address.ToString()
                                        + " ) ";
                                    this.ds.Label += param_ModuleTag[k].ModuleProperties.ModuleType + "\n";

                                    if (str_Messeinheit != "" && str_Messeinheit != " ")
                                    {
                                        this.ds.Label += str_Messeinheit + " ";
                                    }
                                    if (str_MesseinheitenName != "" && str_MesseinheitenName != " ")
                                    {
                                        this.ds.Label += "[" + str_MesseinheitenName + "]";
                                    }

                                    this.ds.X.DataField = param_DataSet.Tables[k].TableName + ".Zeit";
                                    this.ds.Y.DataField = param_DataSet.Tables[k].TableName + ".Messwert";

                                    this.c1c_Graph.ChartArea.AxisY2.Visible = true;
                                    this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = true;

                                    if (minY2 > ds.MinY)
                                    {
                                        if (ds.MinY != 0)
                                        {
                                            minY2 = ds.MinY - Math.Abs(ds.MinY * 0.05F);
                                        }
                                        else
                                        {
                                            minY2 = ds.MinY - Math.Abs(this.c1c_Graph.ChartArea.AxisY2.Max * 0.05F);
                                        }
                                    }
                                    if (maxY2 < ds.MaxY)
                                    {
                                        if (ds.MaxY != 0)
                                        {
                                            maxY2 = ds.MaxY + Math.Abs(ds.MaxY * 0.05F);
                                        }
                                        else
                                        {
                                            maxY2 = ds.MaxY + Math.Abs(this.c1c_Graph.ChartArea.AxisY2.Min * 0.05F);
                                        }
                                    }
                                }
                                ds.Tag = param_ModuleTag[k];
                                ds.TooltipText = str_Messeinheit + " [" + str_MesseinheitenName + "]";
                                ds.TooltipTextLegend = str_Messeinheit + " [" + str_MesseinheitenName + "]";
                                ds.LineStyle.Pattern = LinePatternEnum.Solid;
                                ds.LineStyle.Thickness = 1;

                                ds.SymbolStyle.Shape = SymbolShapeEnum.None;
                                if (minX > ds.MinX)
                                {
                                    minX = ds.MinX;
                                }
                                if (maxX < ds.MaxX)
                                {
                                    maxX = ds.MaxX;
                                }
                            }
                        }
                    }
                    this.c1c_Graph.ChartArea.AxisY.SetMinMax(minY, maxY);
                    this.c1c_Graph.ChartArea.AxisY.ScrollBar.Min = minY;
                    this.c1c_Graph.ChartArea.AxisY.ScrollBar.Max = maxY;
                    this.c1c_Graph.ChartArea.AxisY2.SetMinMax(minY2, maxY2);
                    this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Min = minY2;
                    this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Max = maxY2;
                    this.c1c_Graph.ChartArea.AxisX.SetMinMax(minX, maxX);
                    this.c1c_Graph.ChartArea.AxisX.ScrollBar.Max = maxX;
                    this.c1c_Graph.ChartArea.AxisX.ScrollBar.Min = minX;
                    this.c1c_Graph.ChartGroups[0].ShowOutline = true;
                    this.c1c_Graph.ChartGroups[0].ChartType = Chart2DTypeEnum.XYPlot;


                    this.c1c_Graph.ChartArea.AxisX.TickMajor = TickMarksEnum.Outside;
                    this.c1c_Graph.ChartArea.AxisX.TickMinor = TickMarksEnum.Inside;
                    this.c1c_Graph.ChartArea.AxisX.AnnoFormat = FormatEnum.DateTime;
                    this.c1c_Graph.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.ValueLabels;
                    this.c1c_Graph.ChartArea.AxisX.TickLabels = TickLabelsEnum.NextToAxis;
                    this.c1c_Graph.ChartArea.AxisX.AutoMax = true;
                    this.c1c_Graph.ChartArea.AxisX.AutoMin = true;
                    this.c1c_Graph.ChartArea.AxisX.AutoMajor = false;
                    this.c1c_Graph.ChartArea.AxisX.AutoMinor = false;
                    this.c1c_Graph.ChartArea.AxisX.ScrollBar.Scale = 1;
                    this.c1c_Graph.ChartArea.AxisY.ScrollBar.Scale = 1;

                    this.b_UpdateMinAndMaxValue = true;
                    this.b_UpdateGraphAxis = true;
                    this.b_ZoomAction = true;
                    this.c1c_Graph.Legend.Text = "";
                }
                AllowUpdating = true;
            }
            // Comments are loaded after the series exist, because labels attach to group, series
            // and point indices.
            this.LoadAllCommentsFromDatabase();
        }
        /// <summary>
        /// Removes all Data from Grid
        /// </summary>
        public void RemoveGraph()
        {

            this.c1c_Graph.ChartGroups[0].ChartData.SeriesList.RemoveAll();
            this.ds = this.c1c_Graph.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
            this.c1c_Graph.ChartGroups[1].ChartData.SeriesList.RemoveAll();
            this.c1c_Graph.ChartLabels.LabelsCollection.Clear();
            this.c1c_Graph.ChartArea.AxisY.Text = "Y";
            this.c1c_Graph.ChartArea.AxisY2.Text = "Y2";
            this.c1c_Graph.ChartArea.AxisY2.Visible = false;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = false;
        }
        #endregion
        public bool GetDataSet(out object out_DataSet)
        {
            out_DataSet = new System.Data.DataSet();
            if (this.c1c_Graph.DataSource != null)
            {
                out_DataSet = this.c1c_Graph.DataSource;
                return (true);
            }
            else
            {
                string str_TableName = "";
                if (ModuleTag.ModuleProperties.ModuleName == "")
                {
                    if ((ModuleTag.ModuleProperties.BusType == EASYBUSCommands.BusArt.EBS_BUSART_V4)
                        || (ModuleTag.ModuleProperties.BusType == EASYBUSCommands.BusArt.EBS_BUSART_V3))
                    {
                        str_TableName = ModuleTag.ModuleProperties.ModuleType + " - " + EASYBUSFunctions.Conversions.GetIDNumberAsString((int)ModuleTag.ModuleProperties.IDNumber)
                        + " (" + ModuleTag.ModuleProperties.Address.ToString() + ")";
                    }
                    else
                    {
                        // Only V3 and V4 bus types can build a table name from type, ID and
                        // address. Other bus types are rejected unless the module has a name.
                        throw new Exception("Bustype: " + ModuleTag.ModuleProperties.BusType.ToString() + " not yet supported!");
                    }

                }
                else
                {
                    str_TableName = this.ModuleTag.ModuleProperties.ModuleName;
                }
                DataSet ds = new DataSet(str_TableName);
                DataTable dt = new DataTable(str_TableName);
                dt.Columns.Add("Zeit", typeof(DateTime));
                dt.Columns.Add(this.c1c_Graph.ChartArea.AxisY.Text, typeof(Double));
                for (int i32_DataPoint = 0; i32_DataPoint < this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[0].Length; i32_DataPoint++)
                {
                    dt.Rows.Add(new object[] { (DateTime)this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[0].X[i32_DataPoint], this.c1c_Graph.ChartGroups.Group0.ChartData.SeriesList[0].Y[i32_DataPoint] });
                }
                ds.Tables.Add(dt);
                out_DataSet = ds;
                return (true);
            }
        }
        #region RangeChangedMoveableTranslatableShape


        private void c1c_Graph_Transform_1(object sender, TransformEventArgs e)
        {
            this.b_UpdateMinAndMaxValue = true;
        }




        #endregion

        private void c1c_Graph_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            for (short k = 0; k < this.c1c_Graph.ChartGroups.Count; k++)
            {
                for (short i = 0; i < this.c1c_Graph.ChartGroups[k].ChartData.SeriesList.Count; i++)
                {
                    C1.Win.C1Chart.ChartLineStyle cls = this.c1c_Graph.ChartGroups[k].ChartData.SeriesList[i].LineStyle;
                    C1.Win.C1Chart.ChartSymbolStyle css = this.c1c_Graph.ChartGroups[k].ChartData.SeriesList[i].SymbolStyle;
                    if (cls.Pattern == LinePatternEnum.Long_Dash)
                    {
                        this.gls_GraphLayoutSeletor.ShapeColor = css.Color;
                        this.gls_GraphLayoutSeletor.GraphColor = cls.Color;
                        this.gls_GraphLayoutSeletor.LineWidth = cls.Thickness;
                        if (this.gls_GraphLayoutSeletor.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        {
                            break;
                        }
                        css.Color = this.gls_GraphLayoutSeletor.ShapeColor;
                        cls.Color = this.gls_GraphLayoutSeletor.GraphColor;
                        cls.Thickness = Convert.ToInt32(this.gls_GraphLayoutSeletor.LineWidth);
                        break;
                    }

                }
            }
        }


        private void c1c_Graph_PaintPlotArea(object sender, PaintEventArgs e)
        {
            // The handler detaches while it runs, only raises a flag and suspends drawing. The
            // axis labels are rebuilt later on idle, not inside the paint.
            this.c1c_Graph.PaintPlotArea -= new PaintEventHandler(this.c1c_Graph_PaintPlotArea);
            this.priv_b_UpdateGraphArea = true;
            this.AllowUpdating = false;
            this.c1c_Graph.PaintPlotArea += new PaintEventHandler(this.c1c_Graph_PaintPlotArea);

        }

        bool priv_b_c1c_Graph_PaintPlotArea = false;

        private void PrintGraphArea()
        {
            // Guards against re-entry; the finally block always clears the guard.
            if (this.priv_b_c1c_Graph_PaintPlotArea == false)
            {
                this.priv_b_c1c_Graph_PaintPlotArea = true;

                try
                {

                    if ((this.c1c_Graph.DataSource != null) || (this.c1c_Graph.ChartGroups[0].ChartData.SeriesList[0].PointData.Length > 0))
                    {
                        if ((this.b_UpdateGraphAxis == true) || (this.b_ZoomAction == true)
                            || (this.b_UpdateMinAndMaxValue == true) || (this.b_InteractionPerformed == true))
                        {
                            this.b_UpdateGraphAxis = false;
                            this.b_ZoomAction = false;
                            this.b_UpdateMinAndMaxValue = false;
                            this.b_InteractionPerformed = false;
                            this.priv_dt_GraphUpdateTime = DateTime.UtcNow;

                            DateTime dt_graphStart;
                            DateTime dt_graphEnd;
                            // If the X axis starts before the year 2000, it has not been set from
                            // real data. The window is then one module cycle before and after now.
                            if (DateTime.FromOADate(this.c1c_Graph.ChartArea.AxisX.Min).Year >= 2000)
                            {
                                dt_graphStart = DateTime.FromOADate(this.c1c_Graph.ChartArea.AxisX.Min);
                                dt_graphEnd = DateTime.FromOADate(this.c1c_Graph.ChartArea.AxisX.Max);
                            }
                            else
                            {
                                dt_graphStart = DateTime.UtcNow.AddMilliseconds(this.ModuleTag.ModuleProperties.CycleTime * -1);
                                dt_graphEnd = DateTime.UtcNow.AddMilliseconds(this.ModuleTag.ModuleProperties.CycleTime);
                            }


                            DateTime dt_graphStartTmp = new DateTime(dt_graphStart.Year, dt_graphStart.Month, dt_graphStart.Day, dt_graphStart.Hour, dt_graphStart.Minute, dt_graphStart.Second, 0);
                            TimeSpan ts_graphAxis = dt_graphEnd - dt_graphStart;
                            TimeSpan ts = dt_graphEnd - dt_graphStart;
                            String strDateTimeFormat = SystemInfo.GetDateTimeFormat;
                            Int32 i32_Value = 0;
                            Size szMaxValWidth = TextRenderer.MeasureText(dt_graphStart.ToLocalTime().ToString(this.ModuleTag.ModuleProperties.ActualModuleDateTimeFormat.Replace(" ", "\n")), this.c1c_Graph.Font);

                            // How many labels fit: plot width divided by the width of one label
                            // plus 30 px, at least 1. Because both sizes are integers, this is
                            // integer division. Example: 600 px and 90 px labels give 600 / 120 =
                            // 5.
                            double ly = (this.c1c_Graph.ChartArea.PlotArea.Size.Width) / (szMaxValWidth.Width + 30);
                            Int16 max = Convert.ToInt16(Math.Round(ly, 0));
                            if (max <= 0)
                            {
                                max = 1;
                            }
                            this.c1c_Graph.ChartArea.AxisX.UnitMajor = 1;
                            this.c1c_Graph.ChartArea.AxisX.UnitMinor = 1;

                            Int16 i16_count = 0;

                            // The unit is the largest of days, hours, minutes and seconds that
                            // spans at least 5; otherwise milliseconds are used. Example: 10 hours
                            // with room for 5 labels gives a step of 2 h starting on the full
                            // hour.
                            if (ts_graphAxis.TotalDays >= 5)
                            {
                                if (max < ts_graphAxis.TotalDays)
                                {
                                    i16_count = max;
                                }
                                else
                                {
                                    i16_count = Convert.ToInt16(ts_graphAxis.TotalDays);
                                }
                                dt_graphStartTmp = new DateTime(dt_graphStart.Year, dt_graphStart.Month, dt_graphStart.Day, 0, 0, 0, 0);
                                i32_Value = Convert.ToInt32(ts_graphAxis.TotalDays / i16_count);
                                ts = new TimeSpan(i32_Value, 0, 0, 0, 0);
                            }
                            else if (ts_graphAxis.TotalHours >= 5)
                            {

                                if (max < ts_graphAxis.TotalHours)
                                {
                                    i16_count = max;
                                }
                                else
                                {
                                    i16_count = Convert.ToInt16(ts_graphAxis.TotalHours);
                                }
                                dt_graphStartTmp = new DateTime(dt_graphStart.Year, dt_graphStart.Month, dt_graphStart.Day, dt_graphStart.Hour, 0, 0, 0);
                                i32_Value = Convert.ToInt32(ts_graphAxis.TotalHours / i16_count);
                                ts = new TimeSpan(0, i32_Value, 0, 0, 0);
                                strDateTimeFormat = strDateTimeFormat.Replace(".ffff", "");
                                strDateTimeFormat = strDateTimeFormat.Replace(":ss", "");
                            }
                            else if (ts_graphAxis.TotalMinutes >= 5)
                            {

                                if (max < ts_graphAxis.TotalMinutes)
                                {
                                    i16_count = max;
                                }
                                else
                                {
                                    i16_count = Convert.ToInt16(ts_graphAxis.TotalMinutes);
                                }
                                dt_graphStartTmp = new DateTime(dt_graphStart.Year, dt_graphStart.Month, dt_graphStart.Day, dt_graphStart.Hour, dt_graphStart.Minute, 0, 0);
                                i32_Value = Convert.ToInt32(ts_graphAxis.TotalMinutes / i16_count);
                                ts = new TimeSpan(0, 0, i32_Value, 0, 0);
                                strDateTimeFormat = strDateTimeFormat.Replace(".ffff", "");
                                strDateTimeFormat = strDateTimeFormat.Replace(":ss", "");
                            }
                            else if (ts_graphAxis.TotalSeconds >= 5)
                            {

                                if (max < ts_graphAxis.TotalSeconds)
                                {
                                    i16_count = max;
                                }
                                else
                                {
                                    i16_count = Convert.ToInt16(ts_graphAxis.TotalSeconds);
                                }
                                dt_graphStartTmp = new DateTime(dt_graphStart.Year, dt_graphStart.Month, dt_graphStart.Day, dt_graphStart.Hour, dt_graphStart.Minute, dt_graphStart.Second, 0);
                                i32_Value = Convert.ToInt32(ts_graphAxis.TotalSeconds / i16_count);
                                ts = new TimeSpan(0, 0, 0, i32_Value, 0);
                                strDateTimeFormat = strDateTimeFormat.Replace(".ffff", "");
                            }
                            else
                            {

                                if (max < ts_graphAxis.TotalMilliseconds)
                                {
                                    i16_count = max;
                                }
                                else
                                {
                                    i16_count = Convert.ToInt16(ts_graphAxis.TotalMilliseconds);
                                }
                                i32_Value = Convert.ToInt32(ts_graphAxis.TotalMilliseconds / i16_count);
                                ts = new TimeSpan(0, 0, 0, 0, i32_Value);
                                strDateTimeFormat = strDateTimeFormat.Replace(".ffff", ".f");

                            }
                            DateTime lastGraphUpdateTime = DateTime.UtcNow;
                            this.c1c_Graph.ChartArea.AxisX.ValueLabels.Clear();

                            // Creates count + 1 labels, so both ends of the span get a label. The
                            // first label is the exact start; the following ones step from the
                            // start plus one interval.
                            for (short k = 0; k <= i16_count; k++)
                            {


                                this.c1c_Graph.ChartArea.AxisX.ValueLabels.AddNewLabel();
                                this.c1c_Graph.ChartArea.AxisX.ValueLabels[this.c1c_Graph.ChartArea.AxisX.ValueLabels.Count - 1].Appearance = ValueLabelAppearanceEnum.MinimalHidden;
                                this.c1c_Graph.ChartArea.AxisX.AnnotationRotation = 0;
                                this.c1c_Graph.ChartArea.AxisX.ValueLabels[this.c1c_Graph.ChartArea.AxisX.ValueLabels.Count - 1].Moveable = false;
                                this.c1c_Graph.ChartArea.AxisX.ValueLabels[this.c1c_Graph.ChartArea.AxisX.ValueLabels.Count - 1].Color = this.c1c_Graph.ChartArea.AxisY.ForeColor;
                                if (k == 0)
                                {
                                    this.c1c_Graph.ChartArea.AxisX.ValueLabels[this.c1c_Graph.ChartArea.AxisX.ValueLabels.Count - 1].DateTimeValue = dt_graphStart;
                                    dt_graphStartTmp = dt_graphStart.Add(ts);
                                }
                                else
                                {
                                    this.c1c_Graph.ChartArea.AxisX.ValueLabels[this.c1c_Graph.ChartArea.AxisX.ValueLabels.Count - 1].DateTimeValue = dt_graphStartTmp;
                                    dt_graphStartTmp = dt_graphStartTmp.Add(ts);
                                }
                                this.c1c_Graph.ChartArea.AxisX.ValueLabels[this.c1c_Graph.ChartArea.AxisX.ValueLabels.Count - 1].Text = this.c1c_Graph.ChartArea.AxisX.ValueLabels[this.c1c_Graph.ChartArea.AxisX.ValueLabels.Count - 1].DateTimeValue.ToLocalTime().ToString(strDateTimeFormat.Replace(" ", "\n"));
                            }
                            if (this.vl_XCursor != null)
                            {
                                // Clear() also removed the crosshair label, so it is added back
                                // after the time labels.
                                this.c1c_Graph.ChartArea.AxisX.ValueLabels.Add(this.vl_XCursor);
                            }
                            this.c1c_Graph.ChartArea.AxisX.AnnoFormatString = strDateTimeFormat;
                        }

                    }

                }
                catch (Exception EVal)
                {
                    System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                    string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                    ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);

                }
                finally
                {
                    this.b_UpdateGraphAxis = false;
                    this.b_ZoomAction = false;
                    this.b_UpdateMinAndMaxValue = false;
                    this.b_InteractionPerformed = false;
                    this.priv_b_c1c_Graph_PaintPlotArea = false;
                    this.AllowUpdating = false;
                }
            }

        }

        private Timer priv_tmr_NichtAufMausBewegungReagieren;
        private void priv_tmr_NichtAufMausBewegungReagieren_Tick(object sender, EventArgs e)
        {
            Timer tmr = sender as Timer;
            tmr.Tick -= new EventHandler(this.priv_tmr_NichtAufMausBewegungReagieren_Tick);
            tmr.Stop();
            this.c1c_Graph.MouseMove += new MouseEventHandler(this.c1c_Graph_MouseMove);
        }

        private Boolean SnapCursorAktualisieren(Point param_pt_MausZeigerKoordinaten)
        {
            //Nur wenn ein Curser sichtbar
            try
            {
                if (this.vl_XCursor.Color != Color.Transparent)
                {
                    Int32 i32_DataSeries = 0;
                    Int32 i32_DataPointIndex = 0;
                    Int32 i32_DataDistance = 9999;
                    int i32_ChartGroup = 0;
                    Point mousePos = this.c1c_Graph.PointToClient(param_pt_MausZeigerKoordinaten);

                    for (int g = 0; g < this.c1c_Graph.ChartGroups.Count; g++)
                    {
                        int d1 = 0;
                        int i1 = 0;
                        int k = 0;
                        if (this.c1c_Graph.ChartGroups[g].CoordToDataIndex(mousePos.X, mousePos.Y
                         , CoordinateFocusEnum.Nearest, ref d1, ref i1, ref k) == true)
                        {
                            // Only points within 50 px of the mouse count, and the nearest point
                            // over all groups wins. If none qualifies, index 0 of series 0 in
                            // group 0 is used.
                            if ((d1 >= 0) && (i1 >= 0) && (k >= 0) && (k < 50))
                            {
                                if (k <= i32_DataDistance)
                                {
                                    i32_DataSeries = d1;
                                    i32_DataPointIndex = i1;
                                    i32_DataDistance = k;
                                    i32_ChartGroup = g;
                                }
                            }
                        }

                    }
                    try
                    {

                        ChartDataSeries cds = this.c1c_Graph.ChartGroups[i32_ChartGroup].ChartData.SeriesList[i32_DataSeries];
                        Double dbl_Value = Convert.ToDouble(cds.Y[i32_DataPointIndex]);
                        DateTime dt_Time = Convert.ToDateTime(cds.X[i32_DataPointIndex]);
                        // The cursor is moved and drawing re-enabled only when the snapped time
                        // changes, which saves redraws while the mouse stays near the same point.
                        if (this.vl_XCursor.DateTimeValue != dt_Time)
                        {
                            this.vl_XCursor.DateTimeValue = dt_Time;
                            EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag cl_t = this.c1c_Graph.ChartGroups[i32_ChartGroup].ChartData.SeriesList[i32_DataSeries].Tag as EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag;
                            this.vl_XCursor.Text = dt_Time.ToLocalTime().ToString(cl_t.ModuleProperties.ActualModuleDateTimeFormat);
                            string str_tmp__Value = NeedfulThings.Conversions.FormatDigitalValueToEASYBus(dbl_Value.ToString(), cl_t.ModuleProperties.AnzeigeDecimalPointPosition);
                            // Only the Y label of the group the point belongs to is shown; the
                            // other is made transparent.
                            if (i32_ChartGroup == 0)
                            {
                                this.vl_YCursor.Color = this.vl_XCursor.Color;
                                this.vl_YCursor.BackColor = this.vl_XCursor.BackColor;
                                this.vl_YCursor.NumericValue = dbl_Value;
                                this.vl_YCursor.Text = dbl_Value.ToString();
                                this.vl_Y1Cursor.Color = Color.Transparent;
                                this.vl_Y1Cursor.BackColor = Color.Transparent;
                            }
                            if (i32_ChartGroup == 1)
                            {
                                this.vl_Y1Cursor.Color = this.vl_XCursor.Color;
                                this.vl_Y1Cursor.BackColor = this.vl_XCursor.BackColor;
                                this.vl_Y1Cursor.NumericValue = dbl_Value;
                                this.vl_Y1Cursor.Text = dbl_Value.ToString();
                                this.vl_YCursor.Color = Color.Transparent;
                                this.vl_YCursor.BackColor = Color.Transparent;
                            }

                            this.AllowUpdating = true;
                            return (true);
                        }
                    }
                    catch (Exception EVal)
                    {
                        System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                        string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                        ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }
            catch (Exception EVal)
            {
                System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);
            }
            return (false);
        }


        private void c1c_Graph_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The cursor snaps only while this window is the active MDI child or the chart
                // shows a data set.
                if (this.MDIChildWindowsIsAcitvated == true || this.c1c_Graph.DataSource != null)
                {
                    if (this.vl_XCursor != null && this.vl_XCursor.Color != Color.Transparent)
                    {
                        // Mouse moves are ignored for 125 ms after each snap. The timer's tick
                        // subscribes the handler again, which limits how often the cursor is
                        // recalculated.
                        this.c1c_Graph.MouseMove -= new MouseEventHandler(this.c1c_Graph_MouseMove);
                        this.SnapCursorAktualisieren(Cursor.Position);

                        if (priv_tmr_NichtAufMausBewegungReagieren == null)
                        {
                            priv_tmr_NichtAufMausBewegungReagieren = new Timer();
                        }
                        priv_tmr_NichtAufMausBewegungReagieren.Interval = 125;
                        priv_tmr_NichtAufMausBewegungReagieren.Tick += new EventHandler(this.priv_tmr_NichtAufMausBewegungReagieren_Tick);
                        priv_tmr_NichtAufMausBewegungReagieren.Start();
                    }
                }

            }
            catch (Exception EVal)
            {
                System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);
            }
        }


        public void PrintChartDialog(bool param_b_UsePrinterDialog)
        {
            if (this.priv_Tag != null)
            {
                // An ID of -1 marks a chart without a module ID, which then takes its header from
                // the series label.
                if (this.priv_Tag.ModuleProperties.IDNumber != -1)
                {
                    this.c1c_Graph.Header.Text = EASYBUSFunctions.Conversions.GetIDNumberAsString((int)this.priv_Tag.ModuleProperties.IDNumber) + " " + this.priv_Tag.ModuleProperties.ModuleName + " " + this.priv_Tag.ModuleProperties.ModuleType;
                }
                else
                {
                    this.c1c_Graph.Header.Text = this.ds.Label.ToString().Replace("\n", " ");

                }
                this.c1c_Graph.Header.Visible = true;
            }
            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Visible = false;
            this.c1c_Graph.ChartArea.AxisY.ScrollBar.Visible = false;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = false;

            // The scrollbars are hidden for printing and shown again afterwards; the header is
            // shown only while printing.
            this.c1c_Graph.PrintChart(PrintScaleEnum.PageImage);

            this.c1c_Graph.Header.Visible = false;
            this.c1c_Graph.ChartArea.AxisX.ScrollBar.Visible = true;
            this.c1c_Graph.ChartArea.AxisY.ScrollBar.Visible = true;
            this.c1c_Graph.ChartArea.AxisY2.ScrollBar.Visible = true;
        }


        #region ViewRange Alarm Zones
        public double dblYAchsenSkalierungMin
        {
            get
            {
                return (privdblYAchsenSkalierungMin);
            }
            set
            {
                privdblYAchsenSkalierungMin = value;
            }
        }

        public double dblYAchsenSkalierungMax
        {
            get
            {
                return (privdblYAchsenSkalierungMax);
            }
            set
            {
                privdblYAchsenSkalierungMax = value;
            }
        }

        private double privdblYAchsenSkalierungMin;
        private double privdblYAchsenSkalierungMax;

        #endregion        
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphAnzeige));
            this.c1c_Graph = new global::C1.Win.C1Chart.C1Chart();
            ((System.ComponentModel.ISupportInitialize)(this.c1c_Graph)).BeginInit();
            this.SuspendLayout();
            // 
            // c1c_Graph
            // 
            this.c1c_Graph.AllowDrop = true;
            this.c1c_Graph.Dock = DockStyle.Fill;
            this.c1c_Graph.ImeMode = ImeMode.NoControl;
            this.c1c_Graph.Interaction.Enabled = true;
            this.c1c_Graph.Location = new Point(0, 0);
            this.c1c_Graph.Name = "c1c_Graph";
            this.c1c_Graph.PropBag = resources.GetString("c1c_Graph.PropBag");
            this.c1c_Graph.Size = new Size(372, 401);
            this.c1c_Graph.TabIndex = 0;
            this.c1c_Graph.UseDoubleBuffer = true;
            this.c1c_Graph.Scroll += new ScrollEventHandler(this.c1c_Graph_Scroll);
            this.c1c_Graph.SizeChanged += new EventHandler(this.c1c_Graph_SizeChanged);
            this.c1c_Graph.MouseDoubleClick += new MouseEventHandler(this.c1c_Graph_MouseDoubleClick);
            this.MouseDoubleClick += new MouseEventHandler(this.c1c_Graph_MouseDoubleClick);
            this.c1c_Graph.MouseMove += new MouseEventHandler(this.c1c_Graph_MouseMove);

            this.c1c_Graph.Transform += new C1.Win.C1Chart.TransformEventHandler(this.c1c_Graph_Transform_1);

            this.c1c_Graph.PaintPlotArea += new PaintEventHandler(this.c1c_Graph_PaintPlotArea);
            // 
            // GraphAnzeige
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.c1c_Graph);
            this.Name = "GraphAnzeige";
            this.Size = new Size(372, 401);
            this.VisibleChanged += new EventHandler(this.GraphAnzeige_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.c1c_Graph)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        #region Subclasses


        #region ExportGraphDataToCSVInBackground Objekt

        public class ExportGraphDataToCSV
        {
            public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleTag
            {
                get
                {
                    return (this.priv_ModuleTag);
                }
                set
                {
                    this.priv_ModuleTag = value;
                }
            }

            private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag priv_ModuleTag;

            #region Locale

            #region XML- und SpracheDeklaration

            private string priv_XMLPathAndFileName;
            private EASYBUSCommands.Sprache priv_SystemLanguage;

            public string XMLPathAndFileName
            {
                get
                {
                    if (this.priv_XMLPathAndFileName == null)
                    {
                        return (SystemInfo.CurrentDirectory + @"\XML\HauptMenü.XML");
                    }
                    else
                    {
                        return (this.priv_XMLPathAndFileName);
                    }
                }
                set
                {
                    this.priv_XMLPathAndFileName = value;

                }
            }

            public EASYBUSCommands.Sprache SystemLanguage
            {
                get
                {
                    return (this.priv_SystemLanguage);
                }
                set
                {
                    this.priv_SystemLanguage = value;
                }
            }
            #endregion

            #endregion

            private BackgroundWorker bgw;

            private event EventHandler evh_ProcessHadBeenFinished;

            public ExportGraphDataToCSV()
            {
                this.InitializeComponents();
                this.evh_ProcessHadBeenFinished += new EventHandler(this.ExportGraphDataToCSVInBackground_evh_ProcessHadBeenFinished);
            }

            void ExportGraphDataToCSVInBackground_evh_ProcessHadBeenFinished(object sender, EventArgs e)
            {
                // Erzeuge Result-Event
                NeedfulThings.Functions.RaiseEvent(this.evh_ProcessFinished, new object[] { this, this._ts_TotalTime });
            }

            #region Initialization
            private void InitializeComponents()
            {
                this.InitializeBackgroundWorker();
                this._b_ProcessFinished = false;
                this._b_ProcessRunning = false;
            }


            private void InitializeBackgroundWorker()
            {
                bgw = new BackgroundWorker();
                bgw.WorkerReportsProgress = true;
                bgw.WorkerSupportsCancellation = true;
                this.bgw.DoWork += new DoWorkEventHandler(this.DoWork);
                this.bgw.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
                this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            }

            private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                // Cancellation is read here, but DoWork never checks CancellationPending, so an
                // export always runs to the end.
                bool b_Canceled = e.Cancelled;
                bool? b_Result = null;
                Object o_Result = (e.Error == null && !e.Cancelled) ? e.Result : null;
                if (o_Result != null)
                {
                    b_Result = (bool)o_Result;
                }

                this._b_ProcessRunning = false;
                this._b_ProcessFinished = true;

                // Completion is forwarded first as an internal event. Its handler then raises
                // evh_ProcessFinished with this exporter and the total run time.
                NeedfulThings.Functions.RaiseEvent(this.evh_ProcessHadBeenFinished, new object[] { o_Result });
            }

            private void ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                NeedfulThings.Functions.RaiseEvent(this.evh_ProgressChanged, new object[] { e.ProgressPercentage, e.UserState });
            }

            private void DoWork(object sender, DoWorkEventArgs e)
            {
                Boolean b_ResultsTable = true;
                this._b_ProcessRunning = true;
                this._b_ProcessFinished = false;

                DateTime dt_TempStartTime = DateTime.UtcNow;
                int[] i32_CalculatedPoints = new int[1];
                i32_CalculatedPoints[0] = 0;
                DataTable dt_Daten = new DataTable();

                try
                {
                    // Only a data set with a single table is exported row by row. Anything else,
                    // or a source that is not a DataSet, goes to the multi-table branch.
                    if (((DataSet)this.DataSource).Tables.Count > 1)
                    {
                        b_ResultsTable = false;
                    }
                    else
                    {
                        dt_Daten = ((DataSet)this.DataSource).Tables[0];
                    }
                }
                catch
                {
                    b_ResultsTable = false;
                }
                if (b_ResultsTable == true)
                {
                    // With data reduction on, an inner row is kept only when its value differs
                    // from the row before or after it, so runs of equal values shrink to their end
                    // points. Row 0 is always in the list, and the last row is appended after the
                    // loop.
                    for (int k = 1; k < dt_Daten.Rows.Count - 1; k++)
                    {
                        if (this._b_DatenReduktion == true)
                        {


                            if ((Convert.ToDouble(dt_Daten.Rows[k - 1].ItemArray[1])
                                != Convert.ToDouble(dt_Daten.Rows[k].ItemArray[1]))
                                || (Convert.ToDouble(dt_Daten.Rows[k + 1].ItemArray[1])
                                != Convert.ToDouble(dt_Daten.Rows[k].ItemArray[1])))
                            {
                                Array.Resize(ref i32_CalculatedPoints, i32_CalculatedPoints.Length + 1);
                                i32_CalculatedPoints[i32_CalculatedPoints.Length - 1] = k;
                            }
                        }
                        else
                        {
                            Array.Resize(ref i32_CalculatedPoints, i32_CalculatedPoints.Length + 1);
                            i32_CalculatedPoints[i32_CalculatedPoints.Length - 1] = k;
                        }
                    }
                    Array.Resize(ref i32_CalculatedPoints, i32_CalculatedPoints.Length + 1);
                    // Math.Max keeps the appended index at 1 or more. With 0 or 1 rows it is not a
                    // valid row, and the export stops at that index with a message.
                    i32_CalculatedPoints[i32_CalculatedPoints.Length - 1] = Math.Max(1, dt_Daten.Rows.Count - 1);
                    using (StreamWriter sw = new StreamWriter(this._str_FileName, false, Encoding.UTF8))
                    {
                        sw.Write(dt_Daten.TableName);
                        sw.Write(sw.NewLine);
                        for (int i_Header = 0; i_Header < dt_Daten.Columns.Count; i_Header++)
                        {
                            String str_ColumnName = dt_Daten.Columns[i_Header].ColumnName;
                            if (i_Header == 0)
                            {
                                // The first column's header is replaced by the localised word for
                                // time.
                                XML_Helper_Functions.GetLabelFromXMLFile(this.XMLPathAndFileName, "Zeit", this.SystemLanguage.ToString(), out str_ColumnName);
                            }
                            if (str_ColumnName.Contains("\n") == false)
                            {
                                sw.Write(str_ColumnName);
                                if (i_Header + 1 < dt_Daten.Columns.Count)
                                {
                                    sw.Write(this._str_CSVSeperatorString);
                                }
                            }
                            else
                            {
                                // Column headers are cut at the first line break so each header
                                // stays on one CSV line.
                                int index = str_ColumnName.IndexOf("\n");
                                str_ColumnName = str_ColumnName.Remove(index);
                                sw.Write(str_ColumnName);
                                if (i_Header + 1 < dt_Daten.Columns.Count)
                                {
                                    sw.Write(this._str_CSVSeperatorString);
                                }
                            }
                        }
                        sw.Write(sw.NewLine);
                        for (int k = 0; k < i32_CalculatedPoints.Length; k++)
                        {
                            int i_INdex = i32_CalculatedPoints[k];
                            if (i_INdex < dt_Daten.Rows.Count)
                            {
                                DateTime dt_Zeit = Convert.ToDateTime(dt_Daten.Rows[i32_CalculatedPoints[k]].ItemArray[0]);
                                DateTime xt = dt_Zeit.ToLocalTime();
                                String str_DateTimeFormat = SystemInfo.GetDateTimeFormat.Replace(".ffff", ".f");
                                String str_tmp;
                                if (this._b_UseWindowsTimeFormat == true)
                                {
                                    // The Windows time format writes the local time as an OLE
                                    // Automation date number.
                                    Double dgg = xt.ToOADate();

                                    str_tmp = dgg.ToString();
                                }
                                else
                                {
                                    try
                                    {
                                        lock (this.ModuleTag.ModuleProperties)
                                        {
                                            str_DateTimeFormat = this.ModuleTag.ModuleProperties.ActualModuleDateTimeFormat;
                                        }
                                    }
                                    catch (Exception EVal)
                                    {
                                        System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                                        string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                                        ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);
                                    }
                                    str_tmp = xt.ToString(str_DateTimeFormat);
                                }


                                sw.Write(str_tmp);
                                sw.Write(this._str_CSVSeperatorString);
                                // The value is written with a decimal point regardless of the
                                // current culture.
                                String str_tmp1 = Convert.ToDouble(dt_Daten.Rows[i32_CalculatedPoints[k]].ItemArray[1]).ToString().Replace(",", ".");
                                sw.Write(str_tmp1);

                                sw.Write(sw.NewLine);
                            }
                            else
                            {
                                MessageBox.Show("CSV-Datei ungültig\nBitte neu Exportieren, Index:" + i_INdex.ToString() + " Length: "
                                    + i32_CalculatedPoints.Length.ToString() + " Count:" + k.ToString(), "CSV-Datei ungültig"
                                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                break;
                            }
                        }
                        sw.Close();
                    }
                }
                else
                {
                    StreamWriter sw = new StreamWriter(this._str_FileName, false, Encoding.UTF8);
                    try
                    {


                        foreach (DataTable dt in ((DataSet)this.DataSource).Tables)
                        {
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                if (i == 0)
                                {
                                    sw.Write(dt.TableName);
                                }
                                else
                                {
                                    sw.Write(this._str_CSVSeperatorString);
                                }
                            }
                            sw.Write(sw.NewLine);
                        }
                        foreach (DataTable dt in ((DataSet)this.DataSource).Tables)
                        {
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                String str_ColumnName = dt.Columns[i].ColumnName;
                                if (str_ColumnName.Contains("\n") == false)
                                {
                                    sw.Write(str_ColumnName);
                                    if (i + 1 < dt.Columns.Count)
                                    {
                                        sw.Write(this._str_CSVSeperatorString);
                                    }
                                }
                                else
                                {
                                    int index = str_ColumnName.IndexOf("\n");
                                    str_ColumnName = str_ColumnName.Remove(index);
                                    sw.Write(str_ColumnName);
                                    if (i + 1 < dt.Columns.Count)
                                    {
                                        sw.Write(this._str_CSVSeperatorString);
                                    }
                                }
                            }
                        }

                        sw.Write(sw.NewLine);
                        foreach (DataTable dt in ((DataSet)this.DataSource).Tables)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                for (int j = 0; j < dt.Columns.Count; j++)
                                {
                                    Double dbl = 0;
                                    String strCellContext = "";
                                    // Each cell is written by its runtime type: DateTime in the
                                    // module's format, double with a point as decimal separator,
                                    // anything else as an empty field.
                                    if (dt.Rows[i].ItemArray[j].GetType() == DateTime.UtcNow.GetType())
                                    {
                                        strCellContext = ((DateTime)dt.Rows[i].ItemArray[j]).ToString(this.ModuleTag.ModuleProperties.ActualModuleDateTimeFormat);
                                    }
                                    else if (dt.Rows[i].ItemArray[j].GetType() == dbl.GetType())
                                    {
                                        strCellContext = dt.Rows[i].ItemArray[j].ToString().Replace(SystemInfo.DecimalPointSeperator, ".");
                                    }
                                    else
                                    {
                                        strCellContext = "";
                                    }
                                    sw.Write(strCellContext);
                                    sw.Write(this._str_CSVSeperatorString);
                                }
                                sw.Write(sw.NewLine);
                            }
                        }
                        sw.Close();
                    }
                    finally
                    {
                        if (sw != null)
                            ((IDisposable)sw).Dispose();
                    }
                }
                this._ts_TotalTime = DateTime.UtcNow - dt_TempStartTime;


            }
            #endregion


            public event EventHandler evh_ProcessFinished;

            public event EventHandler evh_ProgressChanged;

            object DataSource;

            /// <summary>
            /// Startet Berechnung im Hintergrund.
            /// </summary>
            public bool StartProgressInBackground(Object param_o_DataSource, string param_str_FileName, string param_str_CSVSeperatorString, string param_str_CSVTextSeperatorString, Boolean param_b_DataReduction, Int16 param_i16_DezimalPunktPosition, EASYBUSCommands.Sprache param_SystemLanguage, EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag param_ModuleTag, Boolean param_b_UseWindowsTimeFormat)
            {
                try
                {
                    this._b_UseWindowsTimeFormat = param_b_UseWindowsTimeFormat;
                    this._str_FileName = param_str_FileName;
                    this._str_CSVTextSeperatorString = param_str_CSVTextSeperatorString;
                    this._b_DatenReduktion = param_b_DataReduction;
                    this._str_CSVSeperatorString = param_str_CSVSeperatorString;
                    this.SystemLanguage = param_SystemLanguage;
                    this._i16_DezimalpunktPosition = param_i16_DezimalPunktPosition;
                    this.DataSource = param_o_DataSource;
                    this.ModuleTag = param_ModuleTag;
                    // RunWorkerAsync throws while an export is still running. The catch logs that
                    // and the method returns false.
                    this.bgw.RunWorkerAsync();
                    return (true);
                }
                catch (Exception EVal)
                {
                    System.Diagnostics.StackTrace sTrace = new System.Diagnostics.StackTrace(true);
                    string str_Ausgabe = "Function: " + sTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + sTrace.GetFrame(0).GetFileLineNumber().ToString();
                    ErrorLogging.EventLogging.WriteEventLog(str_Ausgabe + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), EVal, System.Diagnostics.EventLogEntryType.Error);

                }
                return (false);
            }

            public bool ProcessFinished
            {
                get
                {
                    return (this._b_ProcessFinished);
                }
            }
            public bool ProcessRunning
            {
                get
                {
                    return (this._b_ProcessRunning);
                }
            }
            public TimeSpan TotalTime
            {
                get
                {
                    return (this._ts_TotalTime);
                }
            }

            #region private

            bool _b_ProcessFinished = false;
            bool _b_ProcessRunning = false;
            bool _b_UseWindowsTimeFormat = false;
            Int16 _i16_DezimalpunktPosition = 0;
            String _str_FileName = "";
            String _str_CSVTextSeperatorString = "";
            String _str_CSVSeperatorString = "";
            bool _b_DatenReduktion = false;
            TimeSpan _ts_TotalTime;
            #endregion
        }
        #endregion


        #endregion
    }

}
