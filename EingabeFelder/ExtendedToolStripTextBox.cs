/*
 * Hosts a FlowLayoutPanel as an item on a ToolStrip, StatusStrip or MenuStrip and fills it on
 * demand with a description label, a check box and a text box. Each visibility property appends or
 * removes its control, then resizes the item to the panel's preferred width, so the order in which
 * they are set to true is their left-to-right order. The text box filters keystrokes against
 * AllowedCharacters, strips leading zeros and never stays empty. Its handlers forward check, text
 * and leave changes through the public events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace EingabeFelder
{
    /// <summary>
    ///  provides a TextBox placed on a  ToolStrip.
    /// </summary>
    /// <remarks>
    ///<para> You can use the <see cref="ExtendedToolStripTextBox"/> in following tool strips: <see cref="StatusStrip"/>, <see cref="ToolStrip"/>, <see cref="MenuStrip"/> </para> 
    /// </remarks>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class ExtendedToolStripTextBox : ToolStripControlHost
    {
        string str_Description;
        public string Description
        {
            get { return str_Description; }
            set
            {
                try
                {
                    str_Description = value;
                    this.Label.Text = value;
                    // PreferredSize makes the label fit its new text; the host item's Width is
                    // recalculated only by the visibility setters.
                    this.Label.Width = this.Label.PreferredSize.Width;
                }
                catch (Exception e)
                {
                    throw new Exception("ToolStripTextBoxWithDescribtion, set Description failed", e);
                }
            }
        }
        bool b_DescriptionTextVisible;
        public bool DescriptionTextVisible
        {
            get
            {
                return b_DescriptionTextVisible;
            }
            set
            {
                b_DescriptionTextVisible = value;
                if (value)
                {
                    Point p = this.NextControlPosition;
                    // Half the height gap centres the label against the text box; for example,
                    // heights 20 and 13 give 3.5.
                    double differance = ((double)this.TextBox.PreferredSize.Height - (double)Label.PreferredSize.Height) * .5;
                    // Math.Round to one decimal keeps a .5 half, and Convert.ToInt16 then rounds
                    // to the nearest even value, so 3.5 becomes 4 and 2.5 becomes 2; a result
                    // outside the Int16 range throws OverflowException.
                    p.Y = (int)Convert.ToInt16(System.Math.Round((p.Y + differance), 1));
                    this.FlowLayoutPanel.Controls.Add(Label);
                    Label.TextAlign = ContentAlignment.MiddleLeft;
                    Label.Top = Label.Location.Y + p.Y;
                    // The lookup by Name works because the constructor gave the three inner
                    // controls names with different suffixes; this final assignment decides the
                    // label's position.
                    this.FlowLayoutPanel.Controls[this.Label.Name].Location = p;
                    // Each visibility change resizes the ToolStrip item so it matches the panel's
                    // new content.
                    this.Width = this.FlowLayoutPanel.PreferredSize.Width;

                }
                else
                {
                    this.FlowLayoutPanel.Controls.Remove(Label);
                    this.Width = this.FlowLayoutPanel.PreferredSize.Width;
                }

            }
        }

        private Point NextControlPosition
        {
            get
            {
                Point p = new Point(0, 0);
                // An empty or not yet assigned panel yields (0,0), which is the case for whichever
                // control is shown first.
                if (FlowLayoutPanel != null && FlowLayoutPanel.Controls.Count > 0)
                {
                    int x, y;
                    Rectangle Bounds = this.FlowLayoutPanel.Controls[FlowLayoutPanel.Controls.Count - 1].Bounds;
                    // The position is taken from the last control in the collection, which is the
                    // one most recently added, shifted by its left padding.
                    x = Bounds.X + this.FlowLayoutPanel.Controls[this.FlowLayoutPanel.Controls.Count - 1].Padding.Left;
                    y = FlowLayoutPanel.Controls[FlowLayoutPanel.Controls.Count - 1].Bounds.Y;
                    p = new Point(x, y);
                }
                return p;
            }
        }

        private string str_CheckBoxText;
        public string CheckBoxText
        {
            get
            {
                return str_CheckBoxText;
            }
            set
            {
                try
                {
                    str_CheckBoxText = value;
                    this.checkBox.Text = value;
                    this.checkBox.Width = this.checkBox.PreferredSize.Width;
                }
                catch (Exception e)
                {
                    throw new Exception("ToolStripTextBoxWithDescribtion, set Description failed", e);
                }
            }
        }

        bool b_CheckBoxVisible;
        public bool CheckBoxVisible
        {
            get
            {
                return b_CheckBoxVisible;
            }
            set
            {
                b_CheckBoxVisible = value;
                if (value)
                {
                    Point p = this.NextControlPosition;
                    // Add appends at the end, so showing controls in a different order changes
                    // their arrangement in the panel.
                    this.FlowLayoutPanel.Controls.Add(checkBox);
                    this.FlowLayoutPanel.Controls[this.checkBox.Name].Location = p;
                    this.Width = this.FlowLayoutPanel.PreferredSize.Width;

                }
                else
                {
                    this.FlowLayoutPanel.Controls.Remove(checkBox);
                    this.Width = this.FlowLayoutPanel.PreferredSize.Width;
                }

            }
        }
        /// <summary>
        /// Reads and writes the inner TextBox rather than the item itself; once the handlers are
        /// subscribed, a written value passes through the leading-zero normalisation below.
        /// </summary>
        public string Text
        {
            get
            {
                return TextBox.Text;
            }
            set
            {
                try
                {
                    TextBox.Text = value;
                }
                catch (Exception e)
                {
                    throw new Exception("ToolStripTextBoxWithDescribtion, set Description failed", e);
                }
            }
        }
        bool b_TextBoxVisible;
        public bool TextBoxVisible
        {
            get
            {
                return b_TextBoxVisible;
            }
            set
            {
                this.b_TextBoxVisible = value;
                if (value)
                {
                    Point p = this.NextControlPosition;

                    this.FlowLayoutPanel.Controls.Add(this.TextBox);
                    this.FlowLayoutPanel.Controls[this.TextBox.Name].Location = p;
                    this.Width = this.FlowLayoutPanel.PreferredSize.Width;

                }
                else
                {
                    this.FlowLayoutPanel.Controls.Remove(this.TextBox);
                    this.Width = this.FlowLayoutPanel.PreferredSize.Width;
                }
            }
        }

        FlowLayoutPanel FlowLayoutPanel;
        Label Label;
        CheckBox checkBox;
        TextBox TextBox;

        private void SizeWasChanged()
        {
        }

        /// <summary>
        /// The null checks let this be called from the constructor and from both subscription
        /// overrides, whichever runs first, while creating each control only once.
        /// </summary>
        private void InitializeControlElements()
        {
            if (this.Label == null)
                Label = new Label();
            if (this.checkBox == null)
                checkBox = new CheckBox();
            if (this.TextBox == null)
                TextBox = new TextBox();
        }
        /// <summary>
        ///  Initialzied a instance of class <see cref="ExtendedToolStripTextBox"/>.
        /// </summary>
        public ExtendedToolStripTextBox()
            : base(new FlowLayoutPanel())
        {
            this.InitializeControlElements();

            // The cast is valid because the base constructor received a FlowLayoutPanel as its
            // hosted control.
            this.FlowLayoutPanel = (FlowLayoutPanel)this.Control;
            this.FlowLayoutPanel.BackColor = System.Drawing.Color.Transparent;

            // These names are the keys the visibility setters use to look the controls up in the
            // panel's collection.
            this.Label.Name = this.Name + ".Label";
            this.checkBox.Name = this.Name + ".CheckBox";
            this.TextBox.Name = this.Name + ".TextBox";

            // All three start hidden with their flags false; a caller must set them to true to
            // make them appear.
            this.CheckBoxVisible = false;
            this.TextBoxVisible = false;
            this.DescriptionTextVisible = false;

        }

        /// <summary>
        ///  Subscribe to the events of the control.
        /// </summary>
        /// <param name="control">the control to subscribe</param>
        protected override void OnSubscribeControlEvents(Control control)
        {

            this.InitializeControlElements();
            base.OnSubscribeControlEvents(control);

            // Key filtering, text normalisation, focus loss and mouse leave are all wired to the
            // inner controls, not to the hosted panel.
            this.checkBox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
            this.TextBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
            this.TextBox.TextChanged += new EventHandler(TextBox_TextChanged);
            this.TextBox.Leave += new EventHandler(TextBox_Leave);
            this.TextBox.MouseLeave += new EventHandler(TextBox_MouseLeave);

        }

        /// <summary>
        ///  Ubsubscribe from the events of the control.
        /// </summary>
        /// <param name="control">the control to unsubscribe</param>
        protected override void OnUnsubscribeControlEvents(Control control)
        {

            this.InitializeControlElements();
            base.OnUnsubscribeControlEvents(control);

            this.checkBox.CheckedChanged -= new EventHandler(checkBox_CheckedChanged);
            this.TextBox.TextChanged -= new EventHandler(TextBox_TextChanged);
            this.TextBox.Leave -= new EventHandler(TextBox_Leave);

        }

        public event EventHandler CheckChanged;
        /// <summary>
        /// Forwards the check box as the sender, passing the original event args through unchanged.
        /// </summary>
        void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckChanged != null)
                CheckChanged(sender, e);
        }

        /// <summary>
        /// tritt auf sobald sich der Integerwert in der Textbox ändert
        /// </summary>
        public event EventHandler TextChanged;
        private string priv_str_AllowedCharacters;
        /// <summary>
        /// Each character in this string is accepted as typed; null means none are accepted beyond
        /// the special keys below.
        /// </summary>
        public string AllowedCharacters
        {
            get
            {
                return priv_str_AllowedCharacters;
            }
            set
            {
                priv_str_AllowedCharacters = value;
            }
        }
        void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allowed characters return before any other test, so listing Enter, Tab or backspace
            // here makes them plain input.
            if (priv_str_AllowedCharacters != null && priv_str_AllowedCharacters.Contains(e.KeyChar.ToString()))
                return;
            // Enter and Tab are consumed and reported as leaving the text box, with the TextBox as
            // sender.
            if (e.KeyChar.ToString() == "\r" || e.KeyChar.ToString() == "\t")
            {
                e.Handled = true;
                // Keys.None is 0, so the character becomes '\0'.
                e.KeyChar = (char)System.Windows.Forms.Keys.None;
                if (TextBoxLeave != null)
                    TextBoxLeave(TextBox, new EventArgs());
                return;
            }
            // Backspace stays untouched so deleting still works.
            if (e.KeyChar.ToString() == "\b")
                return;
            // Every other key is replaced by '\0' instead of being marked handled.
            e.KeyChar = (char)System.Windows.Forms.Keys.None;
        }
        /// <summary>
        /// Moving the mouse off the text box also raises TextBoxLeave, so subscribers receive it
        /// for focus loss, Enter/Tab and mouse leave alike.
        /// </summary>
        void TextBox_MouseLeave(object sender, EventArgs e)
        {
            if (TextBoxLeave != null)
                TextBoxLeave(TextBox, e);
        }
        /// <summary>
        /// Writing tb.Text inside this handler would raise TextChanged again; the handler detaches
        /// itself first and reattaches at the end.
        /// </summary>
        void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Handler teporaer immer entfernen waehrend der Laufzeit des Handlers
            TextBox.TextChanged -= new EventHandler(TextBox_TextChanged);
            // einstellbare Eingabefelder --> sobald eine Änderung vorgenommen wird, wird diese an den eventhandler der jeweiligen Form übergeben
            TextBox tb = sender as TextBox;
            // Leading zeros are removed one at a time: "007" becomes "7", and "000" becomes empty.
            while (tb.Text.IndexOf("0") == 0 && tb.Text.Length > 0)
                tb.Text = tb.Text.Remove(0, 1);
            // An emptied box shows "0", so the text is never empty after this handler; "000"
            // therefore ends as "0".
            if (tb.Text.Length == 0)
                tb.Text = "0";
            // Moves the caret to the end, because the edits above would otherwise leave it at the
            // start.
            tb.SelectionStart = tb.Text.Length;
            // Länge des TextBox-Items aktualisieren
            if (tb.Text.Length > 5)
                tb.Width = tb.PreferredSize.Width + 7;
            else
                tb.Width = 42;
            // Before this, the text box width was set to its preferred width plus 7 for more than
            // five characters, or else a fixed 42; the panel then takes its preferred width, but
            // the item's Width is not recalculated.
            FlowLayoutPanel.Width = FlowLayoutPanel.PreferredSize.Width;
            // Subscribers receive the normalised text string as the sender, not the TextBox.
            if (TextChanged != null)
                TextChanged(tb.Text, e);

            // Reattaching here restores normal behaviour for the next edit.
            TextBox.TextChanged += new EventHandler(TextBox_TextChanged);
        }

        /// <summary>
        /// tritt auf sobald das Textbox-Fenster verlassen wird
        /// </summary>
        public event EventHandler TextBoxLeave;
        /// <summary>
        /// Raised on focus loss with the original sender and args.
        /// </summary>
        void TextBox_Leave(object sender, EventArgs e)
        {
            if (TextBoxLeave != null)
                TextBoxLeave(sender, e);
        }
    }
}
