/*
 * Exercises the shared WinForms dialogs without user input. Fields and private click handlers are
 * reached through reflection, and CloseModal closes any modal form a handler opens so the test can
 * continue. One theory builds each dialog and walks its control tree, checking that every control
 * has a size and fits within its parent, and that labels, buttons and group boxes have text. The
 * facts check the About version label, the OK checks of the email and save-file editors, and the
 * template editor's variable insertion and preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorreTix.DnsUpdaterShared;
using Xunit;

public class SharedDialogsTests
{
    /// <summary>
    /// Reads an instance field by name, public or not; an unknown name ends in a
    /// NullReferenceException.
    /// </summary>
    static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>
    /// Invokes a private instance handler with the (object, EventArgs) signature, passing the
    /// object as sender and EventArgs.Empty.
    /// </summary>
    static void Call(object o, string name)
    {
        o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(EventArgs) }, null)
            .Invoke(o, new object[] { o, EventArgs.Empty });
    }

    // Runs action; the first modal form it opens is handed to inspect and closed. Returns that form's type name.
    static string CloseModal(Action action, Action<Form> inspect)
    {
        // Forms already open before the action are ignored, so only a form the action opens gets
        // closed.
        var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
        string seen = null;
        // A Forms timer ticks on the UI thread, and a modal dialog's own message loop keeps it
        // ticking while the action is blocked inside ShowDialog or a message box.
        var timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
            if (modal == null) return;
            timer.Stop();
            seen = modal.GetType().Name;
            if (inspect != null) inspect(modal);
            modal.Close();
        };
        timer.Start();
        action();
        timer.Stop();
        // Returns null if the action finished without showing a form that the timer saw.
        return seen;
    }

    [Theory]
    [InlineData(typeof(DlgAbout))]
    [InlineData(typeof(DlgDownloadUpdates))]
    [InlineData(typeof(DlgEAEditor_Email))]
    [InlineData(typeof(DlgEAEditor_ExecBatch))]
    [InlineData(typeof(ucTemplateEditor))]
    public void DialogLaysOutEveryControlFromItsResources(Type type)
    {
        using (var control = (Control)Activator.CreateInstance(type))
        {
            control.PerformLayout();
            Assert.False(control.ClientSize.IsEmpty);
            // Does a depth-first walk over every nested control, using an explicit stack.
            var stack = new Stack<Control>(control.Controls.Cast<Control>());
            while (stack.Count > 0)
            {
                Control c = stack.Pop();
                // Lays out the parent first, so docking and anchoring have set the bounds being
                // checked.
                c.Parent.PerformLayout();
                Assert.True(c.Width > 0 && c.Height > 0, c.Name + " has no size");
                Assert.True(c.Parent.ClientRectangle.Contains(c.Bounds), c.Name + " lies outside its parent");
                if (c is Label || c is ButtonBase || c is GroupBox)
                    Assert.False(string.IsNullOrEmpty(c.Text), c.Name + " has no text");
                foreach (Control child in c.Controls) stack.Push(child);
            }
        }
    }

    [Fact]
    public void AboutShowsTheVersion()
    {
        using (var dlg = new DlgAbout())
        {
            dlg.Show();
            var label = (Label)Field(dlg, "labelVersion");
            Assert.False(string.IsNullOrEmpty(label.Text));
            Assert.Equal(dlg.ProductVersion, label.Text);
        }
    }

    [Fact]
    public void EmailOkWithEmptyToIsRefusedAndKeepsTheDialogOpen()
    {
        using (var dlg = new DlgEAEditor_Email())
        {
            ((TextBox)Field(dlg, "txtSubject")).Text = "subject";
            // Only the subject is filled, so the empty To makes OK show a message box, which
            // appears as a form whose type name contains MessageBox.
            string shown = CloseModal(() => Call(dlg, "btnOk_Click"), null);
            Assert.Contains("MessageBox", shown);
            // None means the dialog would stay open, and Subject stays null because the input was
            // not accepted.
            Assert.Equal(DialogResult.None, dlg.DialogResult);
            Assert.Null(dlg.Subject);
        }
    }

    [Fact]
    public void EmailOkTakesToCcAndSubject()
    {
        using (var dlg = new DlgEAEditor_Email())
        {
            ((TextBox)Field(dlg, "txtTo")).Text = "a@example.com";
            ((TextBox)Field(dlg, "txtCC")).Text = "b@example.com";
            ((TextBox)Field(dlg, "txtSubject")).Text = "subject";
            // No modal is expected here, so the handler is called directly.
            Call(dlg, "btnOk_Click");
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.Equal("a@example.com", dlg.To);
            Assert.Equal("b@example.com", dlg.CC);
            Assert.Equal("subject", dlg.Subject);
        }
    }

    [Fact]
    public void SaveFileOkWithEmptyTargetIsRefusedAndKeepsTheDialogOpen()
    {
        using (var dlg = new DlgEAEditor_ExecBatch())
        {
            string shown = CloseModal(() => Call(dlg, "btnOk_Click"), null);
            Assert.Contains("MessageBox", shown);
            Assert.Equal(DialogResult.None, dlg.DialogResult);
            Assert.Null(dlg.TargetFilepath);
        }
    }

    [Fact]
    public void SaveFileOkTakesTheTargetFile()
    {
        using (var dlg = new DlgEAEditor_ExecBatch())
        {
            ((TextBox)Field(dlg, "txtTargetFile")).Text = "/tmp/out.txt";
            Call(dlg, "btnOk_Click");
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Assert.Equal("/tmp/out.txt", dlg.TargetFilepath);
        }
    }

    [Fact]
    public void EditorInsertsTheChosenVariableAndPreviewFillsTestValues()
    {
        using (var form = new Form())
        {
            var editor = new ucTemplateEditor();
            // Hosted in a shown form, so the editor is on screen when the combo changes.
            form.Controls.Add(editor);
            var template = new EventTemplateFile { Text = "" };
            editor.TemplateFile = template;
            form.Show();
            var items = (List<EventTemplateDataItem>)Field(editor, "_items");
            var combo = (ToolStripComboBox)Field(editor, "cboVariables");
            // Selecting the second entry inserts that variable, wrapped in %%, into the empty
            // template and marks the template dirty.
            combo.SelectedIndex = 1;
            Assert.Equal("%%" + items[1].DisplayName + "%%", template.Text);
            Assert.True(template.IsDirty);

            // Joins every variable with ';'; the preview must replace each one with its TestValue,
            // in the same order.
            template.Text = string.Join(";", items.Select(i => "%%" + i.DisplayName + "%%"));
            string preview = null;
            string shown = CloseModal(() => Call(editor, "btnPreview_Click"),
                f => preview = ((DlgEventTemplatePreview)f).txtPreview.Text);
            Assert.Equal(typeof(DlgEventTemplatePreview).Name, shown);
            Assert.Equal(string.Join(";", items.Select(i => i.TestValue)), preview);
        }
    }
}
