using System;
using System.IO;
using System.Windows.Forms;
using NorreTix.DnsUpdaterShared;

/// <summary>
/// Opens the shared dialogs one after another: DlgAbout, then the e-mail and the save-file action
/// editors, each on a template file (the first argument, or a sample written to the temp folder).
/// </summary>
internal static class Program
{
    [STAThread]
    private static int Main(string[] args)
    {
        string templatePath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "SharedDialogsExample.template.txt");
        if (!File.Exists(templatePath))
        {
            File.WriteAllText(templatePath, "%%EVENT_NAME%% for %%HOST%% at %%PROVIDER%%: WAN IP %%WAN_IP%% (%%DATE%% %%TIME%%)" + Environment.NewLine);
        }
        Application.EnableVisualStyles();
        // Browse in the save-file editor throws (its file filter is a StringTable text): show it and go on.
        Application.ThreadException += (sender, e) => MessageBox.Show(e.Exception.Message, "Error");

        using (DlgAbout about = new DlgAbout())
        {
            about.ShowDialog();
        }

        EventTemplateFile template = new EventTemplateFile();
        template.Open(templatePath);
        using (DlgEAEditor_Email email = new DlgEAEditor_Email())
        {
            email.TemplateFile = template;
            email.To = "admin@example.com";
            email.CC = "";
            email.Subject = "DNS update";
            DialogResult result = email.ShowDialog();
            Console.WriteLine("E-mail action: {0} To={1} CC={2} Subject={3}", result, email.To, email.CC, email.Subject);
            Save(result, template);
        }

        template = new EventTemplateFile();
        template.Open(templatePath);
        using (DlgEAEditor_ExecBatch batch = new DlgEAEditor_ExecBatch())
        {
            batch.TemplateFile = template;
            batch.TargetFilepath = Path.Combine(Path.GetTempPath(), "dnsupdate.txt");
            DialogResult result = batch.ShowDialog();
            Console.WriteLine("Save-file action: {0} TargetFilepath={1}", result, batch.TargetFilepath);
            Save(result, template);
        }
        return 0;
    }

    private static void Save(DialogResult result, EventTemplateFile template)
    {
        if (result == DialogResult.OK && template.IsDirty)
        {
            File.WriteAllText(template.FilePath, template.Text);
            Console.WriteLine("Template saved: {0}", template.FilePath);
        }
    }
}
