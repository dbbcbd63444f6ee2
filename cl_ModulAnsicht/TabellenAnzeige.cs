/*
 * A WinForms user control that keeps a running table of one module's measurement readings: time,
 * value, error text and status text. The constructor builds a four-column DataTable, creates the
 * grid columns from it and puts the grid in virtual mode, where cells are read back from that
 * table through the grid's Tag. Assigning ModuleTag subscribes to the module's measuring-changed
 * event, which only raises a flag. A 500 ms timer then turns the module's latest reading into one
 * appended row, trims the oldest rows at a cap and follows the bottom if it was in view. Menu
 * texts and column headers come from an XML label file in the chosen language.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using EASYBUSFunctions;
using Conversions = EASYBUSFunctions.Conversions;
using Functions = EASYBUSFunctions.Functions;
using ErrorLogging;
using NeedfulThings;
using XML_Helper;
using ManagedEASYBus;
using EBS20MGlobals;

namespace cl_ModulAnsicht
{
    public partial class TabellenAnzeige : UserControl
    {
        /// <summary>
        /// Backing store for every row the grid shows; column order is fixed by the constructor as
        /// time, value, error, status, and the grid's RowCount is set from this table's row count.
        /// </summary>
        private DataTable DataTable;

        #region private variables
        private string priv_XMLPathAndFileName = null;
        private EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag priv_Tag = new EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag();
        private EASYBUSCommands.Sprache priv_SystenLanguage = EASYBUSCommands.Sprache.Deutsch;
        private System.Windows.Forms.Timer tmr_ValueUpdate;
        #endregion

        #region internal variables
        public long AufzeichnungsIndexInDatabase = 1;
        #endregion

        /// <summary>
        /// Detaches from the current module's event and from the timer tick; the timer itself keeps
        /// running, it just no longer reaches this control.
        /// </summary>
        public void UnregisterEvents()
        {
            if (priv_Tag != null)
            {
                priv_Tag.ModuleProperties.evh_LastMeasuringChanged -= ModuleProperties_evh_LastMeasuringChanged;
            }
            tmr_ValueUpdate.Tick -= tmr_TableUpdate_Tick;
        }

        #region Public properties
        /// <summary>
        /// Null and the current path are ignored; a new path relabels the menu entries and all four
        /// column headers from that file.
        /// </summary>
        public string XMLPathAndFileName
        {
            get { return this.priv_XMLPathAndFileName; }
            set
            {
                if ((value != null) && (this.priv_XMLPathAndFileName != value))
                {
                    this.priv_XMLPathAndFileName = value;
                    this.NameStaticLabels();
                }
            }
        }
        /// <summary>
        /// The language is always stored, but relabelling waits until a label file path is known,
        /// since every label is looked up in that file.
        /// </summary>
        public EASYBUSCommands.Sprache SystemLanguage
        {
            get { return this.priv_SystenLanguage; }
            set
            {
                this.priv_SystenLanguage = value;
                if (this.priv_XMLPathAndFileName != null)
                {
                    this.NameStaticLabels();
                }
            }
        }
        /// <summary>
        /// Null and the same tag are ignored. The old tag's handler is removed first so no earlier
        /// module can still raise the flag, the module's date/time format is written to column 1's
        /// cell format, and the flag is set so the next tick appends the new module's current
        /// reading.
        /// </summary>
        public EBS20MGlobals.EASYBUSNavigationPanel.cl_Tag ModuleTag
        {
            get { return this.priv_Tag; }
            set
            {
                if ((value != null) && (this.priv_Tag != value))
                {
                    if(this.priv_Tag != null)
                    {
                        priv_Tag.ModuleProperties.evh_LastMeasuringChanged -= ModuleProperties_evh_LastMeasuringChanged;
                    }
                    this.priv_Tag = value;
                    ChangeDateTimeFormat = this.priv_Tag.ModuleProperties.ActualModuleDateTimeFormat;
                    this.priv_b_TableUpdateNeeded = true;
                    this.priv_Tag.ModuleProperties.evh_LastMeasuringChanged += ModuleProperties_evh_LastMeasuringChanged;
                }
            }
        }
        #endregion

        /// <summary>
        /// Only marks that a new reading exists; the row is built by the timer tick, so several
        /// events between two ticks produce a single row.
        /// </summary>
        private void ModuleProperties_evh_LastMeasuringChanged(object sender, EventArgs e)
        {
            this.priv_b_TableUpdateNeeded = true;
        }


        /// <summary>
        /// Turns the grid into a read-only virtual view: it keeps no cell values and asks
        /// CellValueNeeded for each visible cell, which reads the table stored in Tag. Rows
        /// alternate light blue, and selection always takes whole rows.
        /// </summary>
        private void PrepareVirtualModeValueDataGridView(DataTable indtValues)
        {
            this.dgv_Tabelle.AllowUserToAddRows = false;
            this.dgv_Tabelle.AllowUserToDeleteRows = false;
            this.dgv_Tabelle.AllowUserToOrderColumns = false;
            this.dgv_Tabelle.AllowUserToResizeColumns = true;
            this.dgv_Tabelle.AllowUserToResizeRows = false;
            this.dgv_Tabelle.AutoSize = false;
            this.dgv_Tabelle.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            this.dgv_Tabelle.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            this.dgv_Tabelle.ReadOnly = true;
            this.dgv_Tabelle.VirtualMode = true;
            this.dgv_Tabelle.AllowDrop = false;
            DataGridViewCellStyle dgvcs = new DataGridViewCellStyle();
            dgvcs.ForeColor = Color.Black;
            dgvcs.BackColor = Color.LightBlue;
            this.dgv_Tabelle.AlternatingRowsDefaultCellStyle = dgvcs;

            // Tag is the link CellValueNeeded uses to find the table, so it is set before RowCount
            // makes the grid request cells.
            this.dgv_Tabelle.Tag = indtValues;
            this.dgv_Tabelle.CellValueNeeded += dgv_Tabelle_CellValueNeeded;
            this.dgv_Tabelle.CellFormatting += dgv_Tabelle_CellFormatting;
            this.dgv_Tabelle.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Tabelle.ColumnCount = indtValues.Columns.Count;
            this.dgv_Tabelle.RowCount = indtValues.Rows.Count;
            // Fixed widths for the first two columns; this needs a table with at least two
            // columns.
            this.dgv_Tabelle.Columns[0].Width = 130;
            this.dgv_Tabelle.Columns[1].Width = 60;
        }
        /// <summary>
        /// Colours each cell while it is painted. A row whose error cell (column 2) is not empty
        /// gets a red background in every cell; otherwise a non-empty status (column 3) turns only
        /// the status cell's text red. Reading Cells[n].Value here goes back through
        /// CellValueNeeded to the table.
        /// </summary>
        private void dgv_Tabelle_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if ((e.RowIndex < this.dgv_Tabelle.Rows.Count) && (e.ColumnIndex < this.dgv_Tabelle.Columns.Count))
            {
                if (this.dgv_Tabelle.Rows[e.RowIndex].Cells[2].Value.ToString() != "")
                {
                    e.CellStyle.BackColor = Color.Red;
                }
                else if ((this.dgv_Tabelle.Rows[e.RowIndex].Cells[3].Value.ToString() != "") && (e.ColumnIndex == 3))
                {
                    e.CellStyle.ForeColor = Color.Red;
                }
                // DateTime cells are shown after ToLocalTime; the stored value in the table is
                // left as it is.
                if (e.Value.GetType() == typeof(DateTime))
                {
                    DateTime dt = (DateTime)e.Value;
                    dt = dt.ToLocalTime();
                    e.Value = dt;
                }
            }
        }
        /// <summary>
        /// Serves one cell from the table in Tag; requests outside the table's bounds are left
        /// without a value instead of indexing past the end.
        /// </summary>
        private void dgv_Tabelle_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DataTable dt = this.dgv_Tabelle.Tag as DataTable;

            if ((e.RowIndex < dt.Rows.Count) && (e.ColumnIndex < dt.Columns.Count))
            {
                e.Value = dt.Rows[e.RowIndex].ItemArray[e.ColumnIndex];
            }
        }
        /// <summary>
        /// Creates one text column per table column, named by its caption and typed by its data
        /// type, and marshals that work to the UI thread with a blocking Invoke. Any exception from
        /// the build is swallowed.
        /// </summary>
        private void ChangeValueDataGridViewHeaders(DataTable indtValues)
        {
            Action send = () =>
            {
                // When a table is already attached, the cell callback and Tag are dropped first so
                // no cell request reads the old table while columns are added.
                if (this.dgv_Tabelle.Tag != null)
                {
                    this.dgv_Tabelle.CellValueNeeded -= dgv_Tabelle_CellValueNeeded;
                    this.dgv_Tabelle.Tag = null;
                }

                for (int _i = 0; _i < indtValues.Columns.Count; _i++)
                {
                    this.dgv_Tabelle.Columns.Add(new DataGridViewTextBoxColumn());
                    this.dgv_Tabelle.Columns[_i].Name = indtValues.Columns[_i].Caption;
                    this.dgv_Tabelle.Columns[_i].ValueType = indtValues.Columns[_i].DataType;
                    this.dgv_Tabelle.Columns[_i].MinimumWidth = 2;
                    if (typeof(DateTime) == this.dgv_Tabelle.Columns[_i].ValueType)
                    {
                        // DateTime columns use the system format with ".ffff" cut to ".f", so a
                        // format such as "HH:mm:ss.ffff" shows one decimal of seconds,
                        // "HH:mm:ss.f".
                        this.dgv_Tabelle.Columns[_i].DefaultCellStyle.Format = SystemInfo.GetDateTimeFormat.Replace(".ffff", ".f");
                    }
                }
                this.dgv_Tabelle.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            };
            try
            {
                if (this.dgv_Tabelle.InvokeRequired)
                {
                    this.dgv_Tabelle.Invoke(send);
                }
                else
                {
                    send();
                }
            }
            catch (Exception) { }
        }

        private delegate void UpdateValueDataGridViewCallback(DataTable indtValues);
        /// <summary>
        /// Called off the UI thread, it reposts itself with BeginInvoke and returns at once. On the
        /// UI thread it builds the columns, switches to virtual mode, and only then sets the time
        /// header, because that column must exist first.
        /// </summary>
        private void UpdateValueDataGridView(DataTable indtValues)
        {
            if (this.dgv_Tabelle.InvokeRequired)
            {
                UpdateValueDataGridViewCallback callback = new UpdateValueDataGridViewCallback(UpdateValueDataGridView);
                this.dgv_Tabelle.BeginInvoke(callback, new object[] { indtValues });
            }
            else
            {
                ChangeValueDataGridViewHeaders(indtValues);
                PrepareVirtualModeValueDataGridView(indtValues);
                string strLabelContent = "";
                XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Zeit", SystemLanguage.ToString(), out strLabelContent);
                this.dgv_Tabelle.Columns[0].HeaderText = strLabelContent;
            }
        }
        /// <summary>
        /// Entry point of the background thread; it only forwards, and the grid work itself is
        /// posted back to the UI thread by UpdateValueDataGridView.
        /// </summary>
        private void FillValueDataGridViewThreadFunction(DataTable indtValues)
        {
            UpdateValueDataGridView(indtValues);
        }
        /// <summary>
        /// Starts a lowest-priority thread and returns before the grid is rebuilt; the caller
        /// cannot tell when the rebuild has happened.
        /// </summary>
        private void FillValueDataGridView(DataTable indtValues)
        {
            Thread t = new Thread(() =>
            {
                FillValueDataGridViewThreadFunction(indtValues);
            });
            t.Priority = ThreadPriority.Lowest;
            t.Start();
        }
        /// <summary>
        /// Set by the module event and by a new ModuleTag, cleared by the tick just before it reads
        /// the reading it turns into a row.
        /// </summary>
        private bool priv_b_TableUpdateNeeded = false;
        /// <summary>
        /// Appends at most one row per tick. The handler detaches itself first and re-attaches on
        /// both exits, the early memory return and the normal end, so it cannot run again while it
        /// is still running.
        /// </summary>
        private void tmr_TableUpdate_Tick(object sender, EventArgs e)
        {
            // Row cap and trim size: when an append brings the table to 5000 rows, the 15 oldest
            // go, so 4999 rows plus one becomes 5000 and then 4985.
            int iMaxTableRows = 5000;
            int iAntiKillRowsInSteps = 15;
            tmr_ValueUpdate.Tick -= tmr_TableUpdate_Tick;
            if (priv_b_TableUpdateNeeded)
            {
                // MemoryFailPoint takes its size in megabytes and throws
                // InsufficientMemoryException when 15 MB are not expected to be available. The
                // reservation is released at once; it only checks.
                const int InsufficientMemoryExceptionMemorySize = 15;         // Security-Parameter
                // An out-of-memory result ends the tick before anything is read; a platform
                // without MemoryFailPoint skips the check.
                try
                {
                    using (new System.Runtime.MemoryFailPoint(InsufficientMemoryExceptionMemorySize)) { }
                }
                catch (NotImplementedException)
                {
                    // Mono kennt MemoryFailPoint nicht; dort entfällt die Prüfung.
                }
                catch (InsufficientMemoryException)
                {
                    // This tick adds no row; the flag stays set, so a later tick tries again.
                    tmr_ValueUpdate.Tick += tmr_TableUpdate_Tick;
                    return;
                }
                try
                {
                    if ((null != priv_Tag) && (null != priv_Tag.ModuleProperties))
                    {
                        // Readings dated before the current UTC year, such as a default DateTime
                        // of year 1 when no reading has arrived yet, add no row, and the flag
                        // stays set for the next tick.
                        if (priv_Tag.ModuleProperties.Last_dt_TimeOfValue.Year >= DateTime.UtcNow.Year)
                        {
                            // Before appending, checks whether the grid's bottom is in view: first
                            // shown row plus fully shown rows reaching the row count. With 100
                            // rows, first shown 80 and 20 shown, 80 + 20 >= 100, so the view will
                            // follow the new row; an empty grid gives 0 >= 0 and also follows.
                            int _iFirstVisibleRow = this.dgv_Tabelle.FirstDisplayedScrollingRowIndex;
                            int iAnzahlZeilen = this.dgv_Tabelle.Rows.Count;
                            int iAnzRowsSichtbar = 0;
                            int iIndexFirstVisibleRowInTable = 0;
                            iAnzRowsSichtbar = this.dgv_Tabelle.DisplayedRowCount(false);
                            if (this.dgv_Tabelle.FirstDisplayedCell != null)
                            {
                                iIndexFirstVisibleRowInTable = this.dgv_Tabelle.FirstDisplayedCell.RowIndex;
                            }
                            int iIndexLastVisibleRowInTable = iIndexFirstVisibleRowInTable + iAnzRowsSichtbar;
                            bool bIstUnteresEndeSichtbar = false;
                            if (iIndexLastVisibleRowInTable >= iAnzahlZeilen)
                            {
                                bIstUnteresEndeSichtbar = true;
                            }

                            // Cleared before the values are read, so an event arriving during the
                            // rest of this tick sets it again and yields a row on a later tick.
                            priv_b_TableUpdateNeeded = false;
                            DateTime dt_Time = priv_Tag.ModuleProperties.Last_dt_TimeOfValue;
                            Double dbl_Value = priv_Tag.ModuleProperties.Last_dbl_MeasuringValue;
                            Int32 _i32_error = priv_Tag.ModuleProperties.Last_i32_ErrorCode;
                            Int32 _i32_status = priv_Tag.ModuleProperties.Last_i32_SystemStatus;
                            string strValue = "";
                            string strError = "";
                            string strStatus = "";
                            // With an error code the value cell stays empty and the error text,
                            // built from the code and the value, goes to the error column; without
                            // one the value is formatted with the module's decimal point position.
                            // Empty strings mean none, and CellFormatting colours rows by exactly
                            // that.
                            if (_i32_error != 0)
	                        {
                                strError = ManagedEASYBus.EASYBusFehlerMeldungen.SprachAusgabe.Texte((ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen)_i32_error, dbl_Value);
	                        }
                            else
	                        {
                                strValue = ManagedEASYBus.EASYBusHilfsFunktionen.FloatAlsTextGenerieren(priv_Tag.ModuleProperties.Last_dbl_MeasuringValue, (int)this.ModuleTag.ModuleProperties.AnzeigeDecimalPointPosition);
	                        }
                            if (_i32_status != 0)
	                        {
                                strStatus = ManagedEASYBus.EASYBusStatusFlags.SprachAusgabe.Texte((long)_i32_status);
	                        }

                            // Order must match the constructor's columns: time, value, error,
                            // status.
                            object[] _rowToAdd = { dt_Time, strValue, strError, strStatus };
                            DataTable.Rows.Add(_rowToAdd);

                            if (iMaxTableRows <= DataTable.Rows.Count)
                            {
                                for (int _i = 0; _i < iAntiKillRowsInSteps; _i++)
                                {
                                    DataTable.Rows.RemoveAt(0);
                                }
                            }
                            // The virtual grid only shows as many rows as RowCount says, so it is
                            // set from the table after the append and the trim.
                            this.dgv_Tabelle.RowCount = DataTable.Rows.Count;

                            // Scrolls to the last row only when the bottom was visible before; a
                            // user reading older rows keeps their position.
                            if (bIstUnteresEndeSichtbar)
                            {
                                _iFirstVisibleRow = this.dgv_Tabelle.Rows.Count;
                                if (0 < _iFirstVisibleRow)
                                {
                                    this.dgv_Tabelle.FirstDisplayedScrollingRowIndex = _iFirstVisibleRow - 1;
                                }
                            }
                        }
                    }
                }
                catch (InsufficientMemoryException)
                {
                }
                catch (Exception _ex)
                {
                    // Logs the method name and source line from the current stack frame together
                    // with the caught exception as an error entry.
                    StackTrace stackTrace = new StackTrace(true);
                    string s_LoggingcEntry = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() +
                                             " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();
                    EventLogging.WriteEventLog(s_LoggingcEntry + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), _ex, EventLogEntryType.Error);
                }
            }
            tmr_ValueUpdate.Tick += tmr_TableUpdate_Tick;
        }

        /// <summary>
        /// Row-by-row variant that adds DataGridViewRow objects straight to a non-virtual grid and
        /// also retunes the timer interval. It detaches tmr_TableUpdate_Tick, not itself, at its
        /// start and re-attaches that handler at its end.
        /// </summary>
        private void tmr_TableUpdate_Tick_old(object sender, EventArgs e)
        {
            tmr_ValueUpdate.Tick -= tmr_TableUpdate_Tick;
            this.dgv_Tabelle.SuspendLayout();

            int _iMaxTableRows = 2500;
            int _iAntiKillRowsInSteps = 5;

            if (priv_b_TableUpdateNeeded)
            {
                int _iFirstVisibleRow = this.dgv_Tabelle.FirstDisplayedScrollingRowIndex;
                int _iAnzahlZeilen = this.dgv_Tabelle.Rows.Count;
                int _iAnzRowsSichtbar = 0;
                int _iIndexFirstVisibleRowInTable = 0;
                _iAnzRowsSichtbar = this.dgv_Tabelle.DisplayedRowCount(false);
                if (this.dgv_Tabelle.FirstDisplayedCell != null)
                {
                    _iIndexFirstVisibleRowInTable = this.dgv_Tabelle.FirstDisplayedCell.RowIndex;
                }
                int _iIndexLastVisibleRowInTable = _iIndexFirstVisibleRowInTable + _iAnzRowsSichtbar;
                bool _bIstUnteresEndeSichtbar = false;
                if (_iIndexLastVisibleRowInTable >= _iAnzahlZeilen)
                {
                    _bIstUnteresEndeSichtbar = true;
                }

                const int InsufficientMemoryExceptionMemorySize = 10;         // Security-Parameter
                new System.Runtime.MemoryFailPoint(InsufficientMemoryExceptionMemorySize);
                try
                {
                    if ((null != priv_Tag) && (null != priv_Tag.ModuleProperties))
                    {
                        if (priv_Tag.ModuleProperties.Last_dt_TimeOfValue.Year >= DateTime.UtcNow.Year)
                        {
                            DateTime dt_Time = priv_Tag.ModuleProperties.Last_dt_TimeOfValue;
                            Double dbl_Value = priv_Tag.ModuleProperties.Last_dbl_MeasuringValue;
                            Int32 _i32_error = priv_Tag.ModuleProperties.Last_i32_ErrorCode;
                            Int32 _i32_status = priv_Tag.ModuleProperties.Last_i32_SystemStatus;

                            DataGridViewRow _CurrentRow = new DataGridViewRow();
                            priv_b_TableUpdateNeeded = false;
                            _CurrentRow.CreateCells(dgv_Tabelle);
                            _CurrentRow.Cells[0].Value = dt_Time.ToLocalTime();

                            // Here an error code of zero or more counts as a valid reading; a
                            // non-zero status paints the text of the first three cells red, and a
                            // negative code fills column 2 with the error text and paints every
                            // cell magenta.
                            if (_i32_error >= 0)
                            {
                                _CurrentRow.Cells[1].Value = Conversions.GetMeasuringValueAsString(dbl_Value, this.ModuleTag.ModuleProperties.AnzeigeDecimalPointPosition );
                                string strStatus = "";
                                Functions.GetStatusMessage(_i32_status, (Int16)this.SystemLanguage, out strStatus);
                                _CurrentRow.Cells[2].Value = strStatus;
                                if (_i32_status != 0)
                                {
                                    _CurrentRow.Cells[2].Style.ForeColor = Color.Red;
                                    _CurrentRow.Cells[1].Style.ForeColor = Color.Red;
                                    _CurrentRow.Cells[0].Style.ForeColor = Color.Red;
                                }
                                this.dgv_Tabelle.DefaultCellStyle.BackColor = Color.White;
                            }
                            else
                            {
                                _CurrentRow.Cells[2].Value = Functions.GetErrorMessage((Int16)_i32_error, dbl_Value, (Int16)this.SystemLanguage);

                                foreach (var _cell in _CurrentRow.Cells)
                                {
                                    (_cell as DataGridViewCell).Style.BackColor = Color.Magenta;
                                }
                            }

                            dgv_Tabelle.Rows.Add(_CurrentRow);
                            int _i = 0;
                            // At 2500 rows the first five rows are selected and then every
                            // selected row is removed.
                            if (_iMaxTableRows <= dgv_Tabelle.Rows.Count)
                            {
                                for (_i = 0; _i < _iAntiKillRowsInSteps; _i++)
                                {
                                    dgv_Tabelle.Rows[_i].Selected = true;
                                }
                                foreach (DataGridViewRow dr in new List<DataGridViewRow>(dgv_Tabelle.SelectedRows.OfType<DataGridViewRow>()))
                                {
                                    dgv_Tabelle.Rows.Remove(dr);
                                }
                            }
                            // nach hinten scrollen, wenn der letzte Eintrag 20 Zeilen in der Ferne ist.
                            try
                            {
                                // Jumps to the last row whenever 20 or more rows lie between the
                                // first shown row and the end.
                                if ((this.dgv_Tabelle.Rows.Count - this.dgv_Tabelle.FirstDisplayedScrollingRowIndex) >= 20)
                                {
                                    this.dgv_Tabelle.FirstDisplayedScrollingRowIndex = (this.dgv_Tabelle.Rows.Count - 1);
                                }
                            }
                            catch (Exception _ex)
                            {
                                StackTrace stackTrace = new StackTrace(true);
                                string s_LoggingcEntry = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();
                                EventLogging.WriteEventLog(s_LoggingcEntry + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), _ex, EventLogEntryType.Error);
                            }
                        }
                    }
                }
                catch (InsufficientMemoryException)
                {
                    // On an out-of-memory error every row is cleared.
                    this.dgv_Tabelle.Rows.Clear();
                }
                catch (Exception _ex)
                {
                    StackTrace stackTrace = new StackTrace(true);
                    string s_LoggingcEntry = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();
                    EventLogging.WriteEventLog(s_LoggingcEntry + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), _ex, EventLogEntryType.Error);
                }

                if (_bIstUnteresEndeSichtbar)
                {
                    _iFirstVisibleRow = this.dgv_Tabelle.Rows.Count;
                    if (0 < _iFirstVisibleRow)
                    {
                        this.dgv_Tabelle.FirstDisplayedScrollingRowIndex = _iFirstVisibleRow - 1;
                    }
                }
            }
            // Timer konfigurieren
            {
                int _iTimerValue = 0;
                try
                {
                    // Interval is the module cycle time divided by 1.5 with a floor of 500: a
                    // cycle time of 3000 gives 2000, while 600 gives 400 and is raised to 500.
                    _iTimerValue = Convert.ToInt32(priv_Tag.ModuleProperties.CycleTime / 1.5);
                }
                catch (Exception _ex)
                {
                    StackTrace stackTrace = new StackTrace(true);
                    string s_LoggingcEntry = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber();
                    EventLogging.WriteEventLog(s_LoggingcEntry + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), _ex, EventLogEntryType.Error);
                }
                if (_iTimerValue < 500)
                {
                    _iTimerValue = 500;
                }
                this.tmr_ValueUpdate.Interval = _iTimerValue;

                this.dgv_Tabelle.ResumeLayout();
                tmr_ValueUpdate.Tick += tmr_TableUpdate_Tick;
            }
        }
        /// <summary>
        /// Looks up each label by key and language in the XML file and sets both menu texts and the
        /// four column headers; it depends on the columns created in the constructor.
        /// </summary>
        private void NameStaticLabels()
        {
            string strLabelContent = "";
            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "CopyToClipboard", SystemLanguage.ToString(), out strLabelContent);
            cms_CopyToClipboard.Text = strLabelContent;
            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "SelectAll", SystemLanguage.ToString(), out strLabelContent);
            cms_SelectAll.Text = strLabelContent;

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Zeit", SystemLanguage.ToString(), out strLabelContent);
            this.dgv_Tabelle.Columns[0].HeaderText = strLabelContent;

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Messwert", SystemLanguage.ToString(), out strLabelContent);
            this.dgv_Tabelle.Columns[1].HeaderText = strLabelContent;

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Error", SystemLanguage.ToString(), out strLabelContent);
            this.dgv_Tabelle.Columns[2].HeaderText = strLabelContent;

            XML_Helper_Functions.GetLabelFromXMLFile(XMLPathAndFileName, "Status", SystemLanguage.ToString(), out strLabelContent);
            this.dgv_Tabelle.Columns[3].HeaderText = strLabelContent;
        }
        /// <summary>
        /// Reads and writes the cell format of column 1, which by the constructor's order holds the
        /// value text.
        /// </summary>
        public String ChangeDateTimeFormat
        {
            get
            {
                return this.dgv_Tabelle.Columns[1].DefaultCellStyle.Format.ToString();
            }
            set
            {
                this.dgv_Tabelle.Columns[1].DefaultCellStyle.Format = value;
            }
        }

        /// <summary>
        /// Grid copies include header text. The table gets four typed columns whose captions become
        /// the grid column names until NameStaticLabels replaces the header texts. The timer starts
        /// before the grid is built, but a Forms timer only ticks through the message loop, so no
        /// tick runs before the constructor finishes.
        /// </summary>
        public TabellenAnzeige()
        {
            InitializeComponent();
            this.dgv_Tabelle.ContextMenuStrip = this.cms_Tabelle;
            this.dgv_Tabelle.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;

            DataTable = new DataTable();
            DataTable.Columns.Add();
            DataTable.Columns.Add();
            DataTable.Columns.Add();
            DataTable.Columns.Add();
            DataTable.Columns[0].DataType = typeof(DateTime);       // Time
            DataTable.Columns[1].DataType = typeof(String);         // Value
            DataTable.Columns[2].DataType = typeof(String);         // Error
            DataTable.Columns[3].DataType = typeof(String);         // Status
            DataTable.Columns[0].Caption = "Time";
            DataTable.Columns[1].Caption = "Value";
            DataTable.Columns[2].Caption = "Error";
            DataTable.Columns[3].Caption = "Status";

            tmr_ValueUpdate = new System.Windows.Forms.Timer();
            tmr_ValueUpdate.Interval = 500;
            tmr_ValueUpdate.Tick += new System.EventHandler(this.tmr_TableUpdate_Tick);
            tmr_ValueUpdate.Start();
            UpdateValueDataGridView(DataTable);
        }

        public void UpdateElements(DataSet _ds)
        {
        }
        /// <summary>
        /// Swaps the numeric SystemStatus column of the first table for a text Status column in the
        /// current language. The new column is written by index 3, which lands on it only if the
        /// table had exactly three columns before: Time, Value, SystemStatus becomes Time, Value,
        /// SystemStatus, Status, and after the removal Time, Value, Status.
        /// </summary>
        public void FormatDataSetElements(ref DataSet _ds)
        {
            _ds.Tables[0].Columns.Add("Status", Type.GetType("System.String"));
            String s_HilfsStatstring = "";
            foreach (DataRow _dr in _ds.Tables[0].Rows)
            {
                s_HilfsStatstring = "";
                Functions.GetStatusMessage(Convert.ToInt32(_dr["SystemStatus"]), (Int16)this.SystemLanguage, out s_HilfsStatstring);
                _dr[3] = s_HilfsStatstring;
            }
            _ds.Tables[0].Columns.Remove("SystemStatus");
        }

        public void SetDataTable(DataTable param_dt)
        {
        }

        /// <summary>
        /// Selects every row, so the copy command below takes the whole table.
        /// </summary>
        private void cms_SelectAll_Click(object sender, EventArgs e)
        {
            this.dgv_Tabelle.SelectAll();
        }

        /// <summary>
        /// GetClipboardContent returns null when nothing is selected, and then the clipboard is
        /// left unchanged; passing true keeps the copied data on the clipboard after the program
        /// exits.
        /// </summary>
        private void cms_CopyToClipboard_Click(object sender, EventArgs e)
        {
            lock (this.dgv_Tabelle)
            {
                DataObject content = this.dgv_Tabelle.GetClipboardContent();
                if (content != null)
                {
                    Clipboard.SetDataObject(content, true);
                }
            }
        }

    }
}
