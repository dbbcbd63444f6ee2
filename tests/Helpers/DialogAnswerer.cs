using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// Answers the modal dialogs that the code under test opens on this thread: each message box
    /// gets the given answer (its caption and text are kept in Seen); other modal forms are handed
    /// to the callback, which closes them (DialogResult) as a user would.
    /// </summary>
    public sealed class DialogAnswerer : IDisposable
    {
        private readonly Timer m_Timer = new Timer();
        public readonly List<string> Seen = new List<string>();

        public DialogAnswerer(DialogResult answer, Action<Form> otherDialog = null)
        {
            m_Timer.Interval = 50;
            m_Timer.Tick += (s, e) =>
            {
                foreach (Form l_Form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!l_Form.Modal || !l_Form.Visible)
                        continue;
                    if (l_Form.GetType().Name == "MessageBoxForm")
                    {
                        FieldInfo l_Text = l_Form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        Seen.Add(l_Form.Text + "|" + (l_Text == null ? "" : l_Text.GetValue(l_Form)));
                        l_Form.DialogResult = answer;
                    }
                    else if (otherDialog != null)
                    {
                        otherDialog(l_Form);
                    }
                }
            };
            m_Timer.Start();
        }

        /// <summary>
        /// Answers a file dialog (Mono's dialog form) with the given file, as a user types it and
        /// presses Save or Open.
        /// </summary>
        public static void ChooseFile(Form param_Dialog, string param_File)
        {
            ComboBox l_FileName = All(param_Dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox));
            l_FileName.Text = param_File;
            ((Button)param_Dialog.AcceptButton).PerformClick();
        }

        public static IEnumerable<Control> All(Control param_Control)
        {
            yield return param_Control;
            foreach (Control l_Child in param_Control.Controls)
                foreach (Control l_Control in All(l_Child))
                    yield return l_Control;
        }

        public void Dispose()
        {
            m_Timer.Stop();
            m_Timer.Dispose();
        }
    }
}
