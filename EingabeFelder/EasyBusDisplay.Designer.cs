using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EingabeFelder {
    public class EasyBusDisplay : TextBox {

        const string SonderZeichen = "\b\r";
        const string ErlaubteZeichen = "0123456789+-\b\r";
        string str_Text;
        string str_DecimalPointSeparator;

        int int_MaxLength;
        int int_Vorkomma;
        int int_Nachkomma;
        int int_DecimalPointPosition;
        int int_Digits;
        bool b_AllowNegativeValues;

        private IContainer components = null;

        private void InitializeComponents() {
            int_MaxLength = 4;
            int_Vorkomma = 0;
            int_Nachkomma = 0;
            int_DecimalPointPosition = 0;
            int_Digits = 4;
            b_AllowNegativeValues = true;
            str_Text = "";
            str_DecimalPointSeparator = ".";

            this.AcceptsReturn = false;
            this.AcceptsTab = false;
        }

        private void __KeyPress(object sender, KeyPressEventArgs e) {
            int int_SaveSelectionStart;

            if (ErlaubteZeichen.Contains(e.KeyChar.ToString())) {                                   //erlaubte Eingabe
                if (!SonderZeichen.Contains(e.KeyChar.ToString())) {                                //kein Löschzeichen
                    int_SaveSelectionStart = this.SelectionStart;
                                                                                                    //falsches Verhalten bei einem führenden Minuszeichen
                    if (this.Text.Contains("-")) {                                                  //daher wird bei der Berechnung der Zeichenposition 
                        int_SaveSelectionStart--;                                                   //beim Minuszeichen eine Stelle abgezogen.
                    }

                    if (int_DecimalPointPosition != 0) {                                            //Eingabe am Dezimalpunkt

                        if (e.KeyChar == '.' || e.KeyChar == ',') {
                            if (int_SaveSelectionStart == int_DecimalPointPosition) {
                                e.KeyChar = DecimalPointSeperatorCharacter;
                                if (this.Text.Length == 0) {
                                    this.Text = "0";
                                }
                                this.SelectionStart = int_SaveSelectionStart + 1;
                            }
                            else {                                                                 //falsche Eingabe des Dezimaltrennzeichens
                                e.KeyChar = '\0';
                            }
                        }
                        else {
                            if ((int_SaveSelectionStart == int_DecimalPointPosition) && (!this.Text.Contains(DecimalPointSeperatorString))) {
                                this.Text = Text + DecimalPointSeperatorString;
                                this.SelectionStart = int_SaveSelectionStart + (this.Text.Contains("-") ? 2 : 1);
                            }
                        }
                    }

                    if (b_AllowNegativeValues) {                                                    //Eingabe +/-
                        if (int_DecimalPointPosition > 0) {
                            int_MaxLength = int_Digits + 1;
                        }
                        else {
                            int_MaxLength = int_Digits;
                        }
                        if (this.Text.Contains("-")) {                                              //Länge wird ggf um 1 hochgesetzt
                            int_MaxLength++;
                        }

                        if (e.KeyChar == '-') {
                            if (!(this.Text.Contains("-"))) {
                                this.Text = this.Text.Insert(0, "-");
                                e.KeyChar = '\0';
                                this.SelectedText = null;
                                this.SelectionStart = int_SaveSelectionStart + 1;
                                int_MaxLength++;
                            }
                            else {
                                this.Text = this.Text.Remove(0, 1);
                                e.KeyChar = '\0';
                                this.SelectedText = null;
                                if ((int_SaveSelectionStart - 1) >= 0) {
                                    this.SelectionStart = int_SaveSelectionStart;

                                }
                                else {
                                    this.SelectionStart = 0;
                                }
                                int_MaxLength--;
                            }
                        }
                        if (e.KeyChar == '+') {
                            if (this.Text.Contains("-")) {
                                this.Text = this.Text.Remove(0, 1);
                                e.KeyChar = '\0';
                                this.SelectedText = null;
                                if ((int_SaveSelectionStart - 1) >= 0) {
                                    this.SelectionStart = int_SaveSelectionStart;
                                }
                                else {
                                    this.SelectionStart = 0;
                                }
                                int_MaxLength--;
                            }
                            else {
                                e.KeyChar = '\0';
                            }
                        }
                    }
                    else {
                        if (e.KeyChar == '+' || e.KeyChar == '-') {
                            e.KeyChar = '\0';
                        }
                    }

                    if (int_MaxLength <= this.Text.Length) {
                        if (!(SonderZeichen.Contains(e.KeyChar.ToString()))) {
                            e.KeyChar = '\0';
                        }
                    }
                }
            }
            else {                                                                                  //falsche Eingabe
                e.KeyChar = '\0';
            }
        }

        private void __Leave(object sender, EventArgs e) {
            SetVorkomma();
            SetNachkomma();

            string str_Vorkomma = "0000";
            str_Vorkomma = ((int_Vorkomma == 0) && (int_Nachkomma != 0) && this.Text.StartsWith("-")) ? "-0" : int_Vorkomma.ToString();
            int int_LenNachkomma = 0;
            int_LenNachkomma = int_Digits - int_DecimalPointPosition;
            int int_PosSeparator = this.Text.IndexOf(DecimalPointSeperatorString);
            string str_Nachkomma = (int_PosSeparator >= 0) ? this.Text.Substring(int_PosSeparator + 1) : int_Nachkomma.ToString();
            if (int_LenNachkomma < 4) {
                while (str_Nachkomma.Length < int_LenNachkomma) {
                    str_Nachkomma += "0";
                }

                this.Text = str_Vorkomma + DecimalPointSeperatorString + str_Nachkomma;
            }
            else {
                this.Text = str_Vorkomma;
            }
        }

        private int SetDecimalPointMaskFromString(string param_str_Text) {
            if (param_str_Text.Contains(",") || param_str_Text.Contains(".")) {
                string str = param_str_Text;

                str = param_str_Text.Replace(".", this.str_DecimalPointSeparator);
                str = str.Replace(",", this.str_DecimalPointSeparator);
                str = str.Replace("-", "");

                int_DecimalPointPosition = (short)str.IndexOf(this.str_DecimalPointSeparator);
            }
            else {
                int_DecimalPointPosition = 0;
            }

            return int_DecimalPointPosition;
        }

        private void SetVorkomma() {
            string str_Text = this.Text;
            if (this.Text != "") {
                short s_LenDecimalPointSeperator = (short)str_Text.IndexOf(DecimalPointSeperatorString);
                if (s_LenDecimalPointSeperator >= 0) {
                    str_Text = str_Text.Remove(s_LenDecimalPointSeperator, (str_Text.Length - s_LenDecimalPointSeperator));
                    if (str_Text != "" && str_Text != "-") {
                        int_Vorkomma = Convert.ToInt32(str_Text);
                    }
                    else {
                        int_Vorkomma = 0;
                    }
                }
                else {
                    int_Vorkomma = (str_Text != "-") ? Convert.ToInt32(str_Text) : 0;
                }
            }
            else {
                this.Text = "0";
                int_Vorkomma = 0;
            }
        }

        private void SetNachkomma() {
            string str_Text = this.Text;
            if (this.Text != "") {
                short s_LenDecimalPointSeperator = (short)str_Text.IndexOf(DecimalPointSeperatorString);
                if (s_LenDecimalPointSeperator >= 0) {                                                  //Dezimaltrenner gefunden
                    str_Text = str_Text.Remove(0, s_LenDecimalPointSeperator + 1);
                    if (str_Text != "") {
                        int_Nachkomma = Convert.ToInt32(str_Text);
                    }
                    else {                                                                              //Keine Nachkommastellen eingegeben
                        int_Nachkomma = 0;
                    }
                }
                else {                                                                                //kein Dezimaltrenner vorhanden
                    int_Nachkomma = 0;
                }
            }
            else {
                this.Text = "0";
                int_Nachkomma = 0;
            }
        }

        //Konstruktor

        public EasyBusDisplay() {
            this.KeyPress += new KeyPressEventHandler(this.__KeyPress);
            this.Leave += new EventHandler(this.__Leave);
            this.Width = 40;
            InitializeComponents();
        }

        //Methoden

        public string GetDecimalPointMask() {
            string str_DecimalPointMask;
            switch (this.int_DecimalPointPosition) {
                case 1: str_DecimalPointMask = "#.###";
                    break;
                case 2: str_DecimalPointMask = "##.##";
                    break;
                case 3: str_DecimalPointMask = "###.#";
                    break;
                default: str_DecimalPointMask = "####";
                    break;
            }
            return str_DecimalPointMask;
        }

        //Eigenschaften

        public int DecimalPointPosition {
            get {
                switch (this.int_DecimalPointPosition) {
                    case 1:
                    case 2:
                    case 3:
                        return 4 - this.int_DecimalPointPosition;
                    default:
                        return 0;
                }
            }
            set {
                switch (value) {
                    case 1:
                    case 2:
                    case 3:
                        this.int_DecimalPointPosition = 4 - value;
                        break;
                    default:
                        this.int_DecimalPointPosition = 0;
                        break;
                }
            }
        }

        public string DecimalPointSeperatorString {
            get {
                return str_DecimalPointSeparator;
            }
            set {
                if ((value == ".") || (value == ",")) {
                    str_DecimalPointSeparator = value;
                }
            }
        }

        public char DecimalPointSeperatorCharacter {
            get {
                return Convert.ToChar(str_DecimalPointSeparator);
            }
            set {
                if ((value == '.') || (value == ',')) {
                    str_DecimalPointSeparator = value.ToString();
                }
            }
        }

        public string Value {
            get { return Text; }
            set { SetText(value, false); }
        }


        //Erweiterung SetText
        public void SetText(string param_str_Text, bool param_b_UpdateMask) {

            if (param_b_UpdateMask) {
                try {
                    this.int_MaxLength = int_Digits;
                    double d = Convert.ToDouble(param_str_Text);
                    if (SetDecimalPointMaskFromString(param_str_Text) > 0) {
                        int_MaxLength += 1;
                    }

                    if (param_str_Text.Contains("-")) {                                              //Festellung von Minuswerten (negative Werte)
                        this.b_AllowNegativeValues = true;
                        int_MaxLength += 1;
                    }
                }
                catch {
                }
            }
            SetText(param_str_Text);
        }

        //Überladung SetText
        public void SetText(string param_str_Text) {
            try {
                double d = Convert.ToDouble(param_str_Text);
                if (param_str_Text.Contains(".") || param_str_Text.Contains(",")) {
                    this.int_MaxLength = int_Digits + 1;
                }

                if (b_AllowNegativeValues) {
                    if (param_str_Text.Contains("-")) {
                        if (param_str_Text.Length <= (int_MaxLength + 1)) {
                            str_Text = param_str_Text;
                            base.Text = str_Text;
                        }
                    }
                    else {
                        if (param_str_Text.Length <= int_MaxLength) {
                            str_Text = param_str_Text;
                            base.Text = str_Text;
                        }
                    }
                }
                else {
                    if (!param_str_Text.Contains("-")) {
                        if (param_str_Text.Length <= int_MaxLength) {
                            str_Text = param_str_Text;
                            base.Text = str_Text;

                        }
                    }
                }

                if (str_Text.Contains(".") || str_Text.Contains(",")) {
                    str_Text = str_Text.Replace(".", DecimalPointSeperatorString);
                    str_Text = str_Text.Replace(",", DecimalPointSeperatorString);
                    base.Text = str_Text;
                }
            }
            catch {
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // UserControl1
            // 
            this.Name = "UserControl1";
            this.Size = new System.Drawing.Size(52, 26);
            this.ResumeLayout(false);

        }
    }
}
