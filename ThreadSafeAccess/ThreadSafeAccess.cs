/*
 * Lets worker threads change Windows Forms controls by moving each change onto the thread that
 * owns the control. Each public method drops null inputs, then, if the control reports
 * InvokeRequired, wraps itself in a private delegate of identical signature and posts it with
 * BeginInvoke, so the same method runs again on the UI thread, where the property is finally set.
 * A method returns before a posted change is applied. Failures are caught and passed to
 * ErrorLogging, except in ChangePictureBoxVisibility, which has no handler. The class also exposes
 * identification properties like those of Informations.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ThreadSafeAccess
{
    /// <summary>
    /// Static class with thread safe sub functions.
    /// </summary>
    public static class ThreadSafeAccess
    {
        /// <summary>
        /// Get the GUID of the assembly
        /// </summary>
        public static System.Guid GUID
        {
            get
            {
                // Parsed anew from the same constant on each get; it is the same GUID string as in
                // Informations.
                System.Guid guid = new System.Guid("{88808635-f5b3-46ff-a6de-1338910c20d8}");
                return guid;
            }
        }

        /// <summary>
        /// Get the version of the assembly
        /// </summary>
        public static System.Version Version
        {
            get
            {
                // GetExecutingAssembly resolves to the assembly that contains this class, not the
                // caller's, so this reports this library's own version.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        /// <summary>
        /// Get the filename of the assembly
        /// </summary>
        public static string Filename
        {
            get
            {
                // Returns the full display name (simple name, version, culture, public key token),
                // not a file path.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().FullName;
            }
        }

        /// <summary>
        /// Get the programming date
        /// </summary>
        public static System.DateTime ProgrammedOn
        {
            get
            {
                // Built fresh on each get from constant parts with DateTimeKind.Utc, so the value
                // is not shifted by the local time zone.
                return new DateTime(2008, 12, 01, 10, 50, 00, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Get the programmer
        /// </summary>
        public static string ProgrammedFrom
        {
            get
            {
                return "Doe, Jane";
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the change from label text function
        /// </summary>
        private delegate void ChangeLabelTextCallback(System.Windows.Forms.Label param_Label, string param_str_NewLabelText);

        /// <summary>
        /// Thread save change label text function
        /// </summary>
        /// <param name="param_Label">actual label</param>
        /// <param name="param_str_NewLabelText">new label text</param>
        public static void ChangeLabelText(Label param_Label, String param_str_NewLabelText)
        {
            // The try wraps both branches; when the posted call later runs on the UI thread it
            // re-enters this same try, so a failure there is caught and logged on the UI thread.
            try
            {
                // A null label is ignored silently; nothing is logged.
                if (param_Label != null)
                {
                    // InvokeRequired is true when the caller is not on the thread that created the
                    // label's handle; it is false when no handle exists yet, and then the text is
                    // set on the calling thread.
                    if (param_Label.InvokeRequired)
                    {
                        // The delegate type's signature must match this method exactly; it points
                        // back at ChangeLabelText, so the posted call re-enters here and takes the
                        // else branch.
                        ChangeLabelTextCallback delegateSyncText = new ChangeLabelTextCallback(ChangeLabelText);
                        // BeginInvoke only queues the call and returns at once, so the text is not
                        // yet changed when this method returns; calls posted from one thread run
                        // on the UI thread in the order they were queued.
                        param_Label.BeginInvoke(delegateSyncText, new object[] { param_Label, param_str_NewLabelText });
                    }
                    else
                    {
                        // Reached on the owning thread, either by a direct call made there or by
                        // the posted re-entry.
                        param_Label.Text = param_str_NewLabelText;
                    }
                }
            }
            catch (System.Exception exception)
            {
                // StackTrace(true) is built inside the catch, so frame 0 is this method and its
                // line number is that of this statement, not of the failing one; it is 0 without
                // debug symbols. The exception itself carries the original location.
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                // Logged as an Error with this assembly as the source and not rethrown, so the
                // caller does not learn that the update failed.
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the change from textBox text function
        /// </summary>
        private delegate void ChangeTextBoxTextCallback(System.Windows.Forms.TextBox param_TextBox, string param_str_NewTextBoxText);

        /// <summary>
        /// Thread save change textBox text function
        /// </summary>
        /// <param name="param_TextBox">actual textBox</param>
        /// <param name="param_str_NewTextBoxText">new textBox text</param>
        public static void ChangeTextBoxText(TextBox param_TextBox, String param_str_NewTextBoxText)
        {
            // Same dispatch and logging as ChangeLabelText; only the delegate type and the
            // property set differ.
            try
            {
                if (param_TextBox != null)
                {
                    if (param_TextBox.InvokeRequired)
                    {
                        ChangeTextBoxTextCallback delegateSyncText = new ChangeTextBoxTextCallback(ChangeTextBoxText);
                        param_TextBox.BeginInvoke(delegateSyncText, new object[] { param_TextBox, param_str_NewTextBoxText });
                    }
                    else
                    {
                        // Assigning Text replaces the whole content; it does not append.
                        param_TextBox.Text = param_str_NewTextBoxText;
                    }
                }
            }
            catch (Exception exception)
            {
                // Frame 0 here names ChangeTextBoxText, so the log shows which helper failed.
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the change ComboBox Item function
        /// </summary>
        private delegate void ChangeComboBoxItemCallback(System.Windows.Forms.ComboBox param_ComboBox, int param_i32_ComboBoxItemNumber);

        /// <summary>
        /// Thread save change ComboBox expression function
        /// </summary>
        /// <param name="param_ComboBox">actual comboBox</param>
        /// <param name="param_i32_ComboBoxItemNumber">item number of the comboBox which is to be shown</param>
        public static void ChangeComboBoxItem(ComboBox param_ComboBox, int param_i32_ComboBoxItemNumber)
        {
            try
            {
                if (param_ComboBox != null)
                {
                    // Because calls posted from one thread run in order, a worker can call
                    // AddComboBoxItem and then this method, and the new item will exist when the
                    // index is applied.
                    if (param_ComboBox.InvokeRequired)
                    {
                        // The int index is boxed into the argument array and unboxed when the
                        // posted call runs.
                        ChangeComboBoxItemCallback delegateSyncText = new ChangeComboBoxItemCallback(ChangeComboBoxItem);
                        param_ComboBox.BeginInvoke(delegateSyncText, new object[] { param_ComboBox, param_i32_ComboBoxItemNumber });
                    }
                    else
                    {
                        // SelectedIndex accepts -1 (no selection) or an index below Items.Count;
                        // anything else throws ArgumentOutOfRangeException, which is logged and
                        // leaves the selection unchanged. With three items, 2 selects the last one
                        // and 3 fails.
                        param_ComboBox.SelectedIndex = param_i32_ComboBoxItemNumber;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }

        }

        /// <summary>
        /// Delegate for the cross thread call of the change checkBox checked function
        /// </summary>
        private delegate void ChangeCheckBoxCheckedCallback(System.Windows.Forms.CheckBox param_CheckBox, bool param_b_Checked);

        /// <summary>
        /// Thread save change checkBox checked status function
        /// </summary>
        /// <param name="param_CheckBox">actual checkBox</param>
        /// <param name="param_b_Checked">Set the checked state</param>
        public static void ChangeCheckBoxChecked(CheckBox param_CheckBox, bool param_b_Checked)
        {
            try
            {
                if (param_CheckBox != null)
                {
                    if (param_CheckBox.InvokeRequired)
                    {
                        ChangeCheckBoxCheckedCallback delegateSyncText = new ChangeCheckBoxCheckedCallback(ChangeCheckBoxChecked);
                        param_CheckBox.BeginInvoke(delegateSyncText, new object[] { param_CheckBox, param_b_Checked });
                    }
                    else
                    {
                        // Setting Checked also updates CheckState and raises CheckedChanged when
                        // the value changes, so those handlers run on the UI thread.
                        param_CheckBox.Checked = param_b_Checked;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the change label color function
        /// </summary>
        private delegate void ChangeLabelColorCallback(System.Windows.Forms.Label param_Label, System.Drawing.Color param_Color);

        /// <summary>
        /// Thread save change the foreground color function
        /// </summary>
        /// <param name="param_Label">actual label</param>
        /// <param name="param_Color">new foreground color</param>
        public static void ChangeLabelColor(Label param_Label, System.Drawing.Color param_Color)
        {
            try
            {
                if (param_Label != null)
                {
                    // Same dispatch as ChangeLabelText; only ForeColor is set.
                    if (param_Label.InvokeRequired)
                    {
                        ChangeLabelColorCallback delegateSyncText = new ChangeLabelColorCallback(ChangeLabelColor);
                        param_Label.BeginInvoke(delegateSyncText, new object[] { param_Label, param_Color });
                    }
                    else
                    {
                        param_Label.ForeColor = param_Color;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the change progress bar function
        /// </summary>
        private delegate void ChangeProgressBarCallback(System.Windows.Forms.StatusStrip param_StatusStrip, System.Windows.Forms.ToolStripProgressBar param_ProgressBar, int param_Progress);

        /// <summary>
        /// Thread save change progress bar value function
        /// </summary>
        /// <param name="param_StatusStrip">parent control with .BeginInvoke support, e.g. statusStrip</param>
        /// <param name="param_ProgressBar">progress bar control</param>
        /// <param name="param_Progress">progress bar value</param>
        public static void ChangeProgressBar(StatusStrip param_StatusStrip, ToolStripProgressBar param_ProgressBar, Int32 param_Progress)
        {
            try
            {
                // Negative progress is dropped without logging; there is no upper check, so a
                // value above the bar's Maximum throws from the Value setter and is logged. With
                // Minimum 0 and Maximum 100, 50 is applied, -1 is ignored and 101 is logged.
                if ((param_StatusStrip != null) && (param_ProgressBar != null) && (0 <= param_Progress))
                {
                    // ToolStripProgressBar is a ToolStripItem, not a Control, so it has no
                    // InvokeRequired or BeginInvoke; the StatusStrip supplies the thread check and
                    // the queue, so it must be created on the same UI thread as the bar.
                    if (param_StatusStrip.InvokeRequired)
                    {
                        ChangeProgressBarCallback delegateSyncText = new ChangeProgressBarCallback(ChangeProgressBar);
                        param_StatusStrip.BeginInvoke(delegateSyncText, new object[] { param_StatusStrip, param_ProgressBar, param_Progress });
                    }
                    else
                    {
                        // Value is set on the bar itself only once the call is on the strip's
                        // thread.
                        param_ProgressBar.Value = param_Progress;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the change ToolStripStatusLabel Text function
        /// </summary>
        private delegate void ChangeToolStripStatusLabelTextCallback(System.Windows.Forms.StatusStrip param_StatusStrip, System.Windows.Forms.ToolStripStatusLabel param_Label, string param_str_NewLabelText);

        /// <summary>
        /// Thread save change ToolStripStatusLabel Text function
        /// </summary>
        /// <param name="param_StatusStrip">actual StatusStrip</param>
        /// <param name="param_Label">ToolStripStatusLabel</param>
        /// <param name="param_str_NewLabelText">new label text</param>
        public static void ChangeChangeToolStripStatusLabelText(StatusStrip param_StatusStrip, ToolStripStatusLabel param_Label, string param_str_NewLabelText)
        {
            try
            {
                // Both the strip and the label must be non-null; the text is passed on unchecked.
                if ((param_StatusStrip != null) && (param_Label != null))
                {
                    // As in ChangeProgressBar, the status label is a ToolStripItem without its own
                    // BeginInvoke, so the strip's thread check and queue are used.
                    if (param_StatusStrip.InvokeRequired)
                    {
                        ChangeToolStripStatusLabelTextCallback delegateSyncText = new ChangeToolStripStatusLabelTextCallback(ChangeChangeToolStripStatusLabelText);
                        param_StatusStrip.BeginInvoke(delegateSyncText, new object[] { param_StatusStrip, param_Label, param_str_NewLabelText });
                    }
                    else
                    {
                        param_Label.Text = param_str_NewLabelText;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the Append Text function
        /// </summary>
        private delegate void AppendTextCallback(System.Windows.Forms.RichTextBox param_RichTextBox, string param_TextToAppend);

        /// <summary>
        /// Thread save append a richTextBox
        /// </summary>
        /// <param name="param_RichTextBox">RichTextBox to be changed</param>
        /// <param name="param_TextToAppend">Text to be added</param>
        public static void AppendText(RichTextBox param_RichTextBox, string param_TextToAppend)
        {
            // Holds the index of the line break before the oldest line while the box is trimmed from the end.
            int i32_CaretIndex;

            try
            {
                // A null box is ignored silently.
                if (param_RichTextBox != null)
                {
                    if (param_RichTextBox.InvokeRequired)
                    {
                        AppendTextCallback nextStepCallback = new AppendTextCallback(AppendText);
                        // The posted call re-enters AppendText on the UI thread, where the
                        // trimming and prepending below run, so the box's text is only read and
                        // rewritten on its own thread.
                        param_RichTextBox.BeginInvoke(nextStepCallback, new object[] { param_RichTextBox, param_TextToAppend });
                    }
                    else
                    {
                        // An entry longer than 3000 characters first empties the box; a null entry
                        // throws on Length here and is only logged, leaving the box untouched.
                        if (3000 < param_TextToAppend.Length)
                        {
                            param_RichTextBox.Clear();
                        }

                        // The cap is checked before the new entry is added, so after this call the
                        // box may hold 7500 characters plus the new entry and its line break; the
                        // next call trims it back. An emptied box skips the loop.
                        while (7500 < param_RichTextBox.Text.Length)
                        {
                            // Trimming cuts the text just after the line break that precedes the
                            // oldest line, so each pass removes the oldest line.
                            i32_CaretIndex = param_RichTextBox.Text.LastIndexOf("\n", param_RichTextBox.Text.Length - 2);
                            // Example: Text "new\nold\n" has length 8; the search starts at index
                            // 6, skipping the trailing line break, and finds the break at index 3,
                            // so Remove(4) leaves "new\n". If no earlier break exists, LastIndexOf
                            // gives -1 and Remove(0) empties the box.
                            param_RichTextBox.Text = param_RichTextBox.Text.Remove(i32_CaretIndex + 1);
                        }

                        // Newest entries go on top: the text and a line break are prepended, so
                        // the oldest lines sit at the end where the loop trims. Assigning Text
                        // replaces the whole content on every call.
                        param_RichTextBox.Text = param_TextToAppend + "\n" + param_RichTextBox.Text;

                        // Putting the caret at position 0 and scrolling to it keeps the newest
                        // entry in view.
                        param_RichTextBox.Select(0, 0);
                        param_RichTextBox.ScrollToCaret();
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the change ToolStripLabelText function
        /// </summary>
        private delegate void ChangeToolStripLabelTextCallback(System.Windows.Forms.ToolStrip param_ToolStrip, System.Windows.Forms.ToolStripLabel param_Label, string param_str_NewLabelText);

        /// <summary>
        /// Thread save change ToolStripLabel Text function
        /// </summary>
        /// <param name="param_ToolStrip">actual ToolStrip</param>
        /// <param name="param_Label">ToolStripLabel</param>
        /// <param name="param_str_NewLabelText">new label text</param>
        public static void ChangeToolStripLabelText(ToolStrip param_ToolStrip, ToolStripLabel param_Label, string param_str_NewLabelText)
        {
            try
            {
                // Both the strip and the label must be non-null; the text may be anything,
                // including null.
                if ((param_ToolStrip != null) && (param_Label != null))
                {
                    // Any ToolStrip works here, including a StatusStrip or MenuStrip, since both
                    // derive from it; the strip only provides the thread check and the queue for
                    // the label.
                    if (param_ToolStrip.InvokeRequired)
                    {
                        ChangeToolStripLabelTextCallback delegateSyncText = new ChangeToolStripLabelTextCallback(ChangeToolStripLabelText);
                        param_ToolStrip.BeginInvoke(delegateSyncText, new object[] { param_ToolStrip, param_Label, param_str_NewLabelText });
                    }
                    else
                    {
                        param_Label.Text = param_str_NewLabelText;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for changing a dataGridView cell
        /// </summary>
        private delegate void ChangeDataGridViewCellValueCallback(System.Windows.Forms.DataGridView param_DataGridView, System.Windows.Forms.DataGridViewCell param_Cell, object param_Value);

        /// <summary>
        /// Thread save change for the dataGridView cell function
        /// </summary>
        /// <param name="param_DataGridView">Dispatching DataGridView</param>
        /// <param name="param_Cell">Cell to be changed</param>
        /// <param name="param_Value">Value to be set</param>
        public static void ChangeDataGridViewCellValue(DataGridView param_DataGridView, DataGridViewCell param_Cell, object param_Value)
        {
            try
            {
                // A null value is rejected along with a null grid or cell, so this method cannot
                // set a cell to null; such calls do nothing and log nothing.
                if ((param_Cell != null) && (param_DataGridView != null) && (param_Value != null))
                {
                    if (param_DataGridView.InvokeRequired)
                    {
                        // This inner handler catches only failures to post, such as BeginInvoke on
                        // a grid without a window handle; the outer handler catches failures of
                        // the direct assignment. Both log frame 0 as this method.
                        try
                        {
                            ChangeDataGridViewCellValueCallback nextStepCallback = new ChangeDataGridViewCellValueCallback(ChangeDataGridViewCellValue);
                            param_DataGridView.BeginInvoke(nextStepCallback, new object[] { param_DataGridView, param_Cell, param_Value });
                        }
                        catch (Exception exception)
                        {
                            StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                            string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                            ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
                        }
                    }
                    else
                    {
                        // The grid only provides the thread; the cell is assigned directly and is
                        // not checked to belong to that grid.
                        param_Cell.Value = param_Value;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for changing the visibility of a picture box
        /// </summary>
        private delegate void ChangePictureBoxVisibilityCallback(System.Windows.Forms.PictureBox param_PictureBox, bool param_Visible);

        /// <summary>
        /// Thread save change visibility for a picture box
        /// </summary>
        /// <param name="param_PictureBox">actual picture box</param>
        /// <param name="param_Visible">Visible?</param>
        public static void ChangePictureBoxVisibility(PictureBox param_PictureBox, bool param_Visible)
        {
            // There is no try/catch here: a failing BeginInvoke throws to the caller, and an
            // exception in the posted call surfaces on the UI thread instead of being logged.
            if (param_PictureBox != null)
            {
                if (param_PictureBox.InvokeRequired)
                {
                    ChangePictureBoxVisibilityCallback delegateSyncText = new ChangePictureBoxVisibilityCallback(ChangePictureBoxVisibility);
                    param_PictureBox.BeginInvoke(delegateSyncText, new object[] { param_PictureBox, param_Visible });
                }
                else
                {
                    // Reached on the owning thread; Visible takes effect there immediately.
                    param_PictureBox.Visible = param_Visible;
                }
            }
        }

        /// <summary>
        /// Delegate for changing the picture box image
        /// </summary>
        private delegate void ChangePictureBoxImageCallback(System.Windows.Forms.PictureBox param_PictureBox, string param_PathAndFileName);

        /// <summary>
        /// Thread save change for a picture box image
        /// </summary>
        /// <param name="param_PictureBox">picture box to work at</param>
        /// <param name="param_PathAndFileName">Path and filename of the new picture</param>
        public static void ChangePictureBoxImage(PictureBox param_PictureBox, string param_PathAndFileName)
        {
            try
            {
                if (param_PictureBox != null)
                {
                    // Only the path string is posted; the file is read after the call reaches the
                    // UI thread.
                    if (param_PictureBox.InvokeRequired)
                    {
                        ChangePictureBoxImageCallback delegateSyncText = new ChangePictureBoxImageCallback(ChangePictureBoxImage);
                        param_PictureBox.BeginInvoke(delegateSyncText, new object[] { param_PictureBox, param_PathAndFileName });
                    }
                    else
                    {
                        // Image.FromFile loads and decodes on the UI thread, and the file stays
                        // open as long as the returned Image lives. A missing or unreadable path
                        // throws, is logged, and leaves the current image in place.
                        param_PictureBox.Image = System.Drawing.Image.FromFile(param_PathAndFileName);
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for the cross thread call of the change ToolStripLabel Text function
        /// </summary>
        private delegate void ChangeStatusStripLabelTextCallback(System.Windows.Forms.StatusStrip param_StatusStrip, System.Windows.Forms.ToolStripLabel param_Label, string param_str_NewLabelText);

        /// <summary>
        /// Thread save change ToolStripLabel Text function
        /// </summary>
        /// <param name="param_StatusStrip">actual StatusStrip</param>
        /// <param name="param_Label">ToolStripLabel</param>
        /// <param name="param_str_NewLabelText">new label text</param>
        public static void ChangeStatusStripLabelText(StatusStrip param_StatusStrip, ToolStripLabel param_Label, string param_str_NewLabelText)
        {
            try
            {
                // Takes a ToolStripLabel, so a ToolStripStatusLabel, which derives from it, is
                // accepted as well; the StatusStrip only supplies the thread check and the queue.
                if ((param_StatusStrip != null) && (param_Label != null))
                {
                    if (param_StatusStrip.InvokeRequired)
                    {
                        ChangeStatusStripLabelTextCallback delegateSyncText = new ChangeStatusStripLabelTextCallback(ChangeStatusStripLabelText);
                        param_StatusStrip.BeginInvoke(delegateSyncText, new object[] { param_StatusStrip, param_Label, param_str_NewLabelText });
                    }
                    else
                    {
                        // The label's Text is set only after the call is on the strip's thread.
                        param_Label.Text = param_str_NewLabelText;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for changing the data source of a dataGridView
        /// </summary>
        private delegate void ChangeDataSetCallback(System.Windows.Forms.DataGridView param_DataGridView, Object param_DataSource);

        /// <summary>
        /// Thread save change for the datasource of a dataGridView
        /// </summary>
        /// <param name="param_DataGridView">Dispatching DataGridView</param>
        /// <param name="param_DataSource">New data source</param>
        public static void ChangeDataSetThreadSave(DataGridView param_DataGridView, System.Object param_DataSource)
        {
            try
            {
                // A null data source is rejected, so this cannot unbind the grid; such a call does
                // nothing and logs nothing.
                if ((param_DataGridView != null) && (param_DataSource != null))
                {
                    if (param_DataGridView.InvokeRequired)
                    {
                        ChangeDataSetCallback nextStepCallback = new ChangeDataSetCallback(ChangeDataSetThreadSave);
                        param_DataGridView.BeginInvoke(nextStepCallback, new object[] { param_DataGridView, param_DataSource });
                    }
                    else
                    {
                        // Assigning DataSource makes the grid rebind to the source on the UI
                        // thread.
                        param_DataGridView.DataSource = param_DataSource;
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for changing the items of a comboBox
        /// </summary>
        private delegate void AddComboBoxItemCallback(System.Windows.Forms.ComboBox param_ComboBox, object param_ObjectToAdd);

        /// <summary>
        /// Thread save comboBox items add 
        /// </summary>
        /// <param name="param_ComboBox">comboBox to be changed</param>
        /// <param name="param_ObjectToAdd">Object to be added as item</param>
        public static void AddComboBoxItem(ComboBox param_ComboBox, object param_ObjectToAdd)
        {
            try
            {
                // Null items are rejected here; ComboBox.Items.Add throws ArgumentNullException
                // for them anyway.
                if ((param_ComboBox != null) && (null != param_ObjectToAdd))
                {
                    if (param_ComboBox.InvokeRequired)
                    {
                        AddComboBoxItemCallback delegateSyncText = new AddComboBoxItemCallback(AddComboBoxItem);
                        param_ComboBox.BeginInvoke(delegateSyncText, new object[] { param_ComboBox, param_ObjectToAdd });
                    }
                    else
                    {
                        // Add appends at the end, or at the sorted position when Sorted is true,
                        // and accepts duplicates; it throws while a DataSource is bound, and that
                        // failure is logged.
                        param_ComboBox.Items.Add(param_ObjectToAdd);
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Delegate for clearing the comboBox items
        /// </summary>
        private delegate void ClearComboBoxItemsCallback(System.Windows.Forms.ComboBox param_ComboBox);

        /// <summary>
        /// Thread save clear the comboBox items
        /// </summary>
        /// <param name="param_ComboBox">comboBox to be changed</param>
        public static void ClearComboBoxItems(ComboBox param_ComboBox)
        {
            try
            {
                if (param_ComboBox != null)
                {
                    if (param_ComboBox.InvokeRequired)
                    {
                        ClearComboBoxItemsCallback delegateSyncText = new ClearComboBoxItemsCallback(ClearComboBoxItems);
                        // The argument array holds just the combo box, matching the delegate's
                        // single parameter.
                        param_ComboBox.BeginInvoke(delegateSyncText, new object[] { param_ComboBox });
                    }
                    else
                    {
                        // Clearing the items also clears the selection; it throws while a
                        // DataSource is bound, and that failure is logged.
                        param_ComboBox.Items.Clear();
                    }
                }
            }
            catch (Exception exception)
            {
                StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
                string str_FrameAndLinenumber = "Function: " + stackTrace.GetFrame(0).GetMethod().ToString() + " in Line: " + stackTrace.GetFrame(0).GetFileLineNumber().ToString();
                ErrorLogging.EventLogging.WriteEventLog(str_FrameAndLinenumber + " failed...\n", System.Reflection.Assembly.GetExecutingAssembly(), exception, EventLogEntryType.Error);
            }
        }
    }
}
