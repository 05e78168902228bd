// Stand-in for Microsoft.Samples.TaskDialog, the sample wrapper of comctl32's task dialog, which
// no package serves and Mono lacks. It shows the same content as a modal Windows Forms dialog.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples
{
    [Flags]
    public enum TaskDialogCommonButtons
    {
        Cancel = 0x0008,
        Close = 0x0020
    }

    public enum TaskDialogIcon
    {
        Error = 1,
        Information = 2
    }

    public class TaskDialogButton
    {
        public TaskDialogButton(int id, string text)
        {
            ButtonId = id;
            ButtonText = text;
        }

        public int ButtonId { get; set; }
        internal string ButtonText { get; private set; }
    }

    public class TaskDialog
    {
        // The numbers Windows returns for the common buttons.
        const int IDOK = 1, IDCANCEL = 2, IDCLOSE = 8;

        public string WindowTitle { get; set; }
        public string MainInstruction { get; set; }
        public string Content { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public Icon CustomMainIcon { get; set; }
        public TaskDialogButton[] Buttons { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public int DefaultButton { get; set; }

        /// <summary>
        /// Shows the dialog modally and returns the id of the button pressed. Closing the window
        /// returns the id of the common button (OK when the dialog has no buttons at all).
        /// </summary>
        public int Show(IWin32Window owner)
        {
            var buttons = new System.Collections.Generic.List<TaskDialogButton>(Buttons ?? new TaskDialogButton[0]);
            // Common buttons get fixed Norwegian captions here, while the Windows task dialog
            // takes their text from the system in the user's interface language.
            if ((CommonButtons & TaskDialogCommonButtons.Cancel) != 0) buttons.Add(new TaskDialogButton(IDCANCEL, "Avbryt"));
            if ((CommonButtons & TaskDialogCommonButtons.Close) != 0) buttons.Add(new TaskDialogButton(IDCLOSE, "Lukk"));
            if (buttons.Count == 0) buttons.Add(new TaskDialogButton(IDOK, "OK"));
            int result = CommonButtons == 0 ? IDOK : buttons[buttons.Count - 1].ButtonId;

            using (var form = new Form { Text = WindowTitle, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(10) })
            {
                var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true };
                Image icon = CustomMainIcon != null ? CustomMainIcon.ToBitmap()
                    : MainIcon == TaskDialogIcon.Error ? SystemIcons.Error.ToBitmap()
                    : MainIcon == TaskDialogIcon.Information ? SystemIcons.Information.ToBitmap() : null;
                layout.Controls.Add(new PictureBox { Image = icon, Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom }, 0, 0);
                layout.Controls.Add(new Label { Text = MainInstruction, AutoSize = true, MaximumSize = new Size(360, 0), UseMnemonic = false, Font = new Font(Control.DefaultFont.FontFamily, 11F, FontStyle.Bold), ForeColor = Color.Navy }, 1, 0);
                layout.Controls.Add(new Label { Text = Content, AutoSize = true, MaximumSize = new Size(360, 0), UseMnemonic = false }, 1, 1);
                var buttonRow = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right };
                foreach (TaskDialogButton taskButton in buttons)
                {
                    var button = new Button { Text = taskButton.ButtonText, AutoSize = true };
                    int id = taskButton.ButtonId;
                    button.Click += (sender, e) => { result = id; form.Close(); };
                    buttonRow.Controls.Add(button);
                    if (id == DefaultButton) form.AcceptButton = button;
                }
                layout.Controls.Add(buttonRow, 1, 2);
                form.Controls.Add(layout);
                form.ShowDialog(owner);
            }
            return result;
        }
    }
}
