/*
 * Defines an internal, sealed options dialog with four tab pages (tpICC, tpAccounts, tpSMTP,
 * tpEvents), apply and cancel buttons, and private working state kept next to its controls. That
 * state holds provider accounts keyed by Guid, one NotificationEvent per LoggingType, the selected
 * account's Guid, SMTP settings and a localization file name. The constructor builds the controls
 * through InitializeComponent, and Dispose releases the components container before handing over
 * to Form's own cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NorreTix.DnsUpdaterShared;

internal sealed partial class OptionsForm : Form
{
    #region Component Designer generated fields
    /// <summary>
    /// The container for non-visual components; Dispose checks it for null, because a form whose
    /// designer code adds no such component may never create it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TabControl tabOptions;
    private System.Windows.Forms.TabPage tpICC;
    private System.Windows.Forms.Label lblServiceSettings;
    private System.Windows.Forms.Label Label2;
    private System.Windows.Forms.TabPage tpAccounts;
    private System.Windows.Forms.Button btnApplyOptions;
    private System.Windows.Forms.Button btnCancelOptions;
    /// <summary>
    /// These seven controls are public, from HostTextBox through VerboseCheckBox, so other code in
    /// this assembly can read or set them directly. The class is internal, so nothing outside the
    /// assembly can reach them.
    /// </summary>
    public System.Windows.Forms.TextBox HostTextBox;
    public System.Windows.Forms.TextBox PortTextBox;
    public System.Windows.Forms.CheckBox UseSslCheckBox;
    public System.Windows.Forms.CheckBox AutoCheckBox;
    private System.Windows.Forms.Label lblUpdateFreq;
    private System.Windows.Forms.ComboBox cbUpdateFreq;
    private System.Windows.Forms.Label Label8;
    private System.Windows.Forms.Label Label9;
    private System.Windows.Forms.CheckBox cbDNSUpdaterEnabled;
    private System.Windows.Forms.Label Label12;
    public System.Windows.Forms.CheckBox EnableLogCheckBox;
    public System.Windows.Forms.CheckBox NotifyCheckBox;
    public System.Windows.Forms.CheckBox VerboseCheckBox;
    private System.Windows.Forms.CheckBox cbAllowExpiredOffline;
    private System.Windows.Forms.TabPage tpSMTP;
    private System.Windows.Forms.Label lblSMTPServer;
    private System.Windows.Forms.TextBox txtSMTPServer;
    private System.Windows.Forms.Label lblSMTPPort;
    private System.Windows.Forms.TextBox txtSMTPPort;
    private System.Windows.Forms.Label lblSMTPUser;
    private System.Windows.Forms.TextBox txtSMTPUser;
    private System.Windows.Forms.Label lblSMTPPassword;
    private System.Windows.Forms.TextBox txtSMTPPassword;
    private System.Windows.Forms.Label lblSMTPFrom;
    private System.Windows.Forms.CheckBox cbSMTPAuth;
    private System.Windows.Forms.TextBox txtSMTPFrom;
    private System.Windows.Forms.Label lblSMTPOptions;
    private System.Windows.Forms.CheckBox cbSMTPUseSSL;
    private System.Windows.Forms.Button btnTestSMTP;
    private System.Windows.Forms.TabPage tpEvents;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button btnEditEA;
    private System.Windows.Forms.Button btnEditEntry;
    private System.Windows.Forms.Button btnRemoveEntry;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.ComboBox cbSubsystem;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.CheckBox cbEECustomSMTP;
    private System.Windows.Forms.CheckBox cbEEEventTrace;
    private System.Windows.Forms.CheckBox cbEENotifyUpdateError;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.ListBox lbAccounts;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Label label18;
    #endregion

    #region fields

    private bool _initializing = false;
    /// <summary>
    /// Like _notifEvents, this has no initializer, so it is null until assigned, and code that
    /// reads it must run after that. Guid keys let each account appear at most once.
    /// </summary>
    private Dictionary<Guid, ProviderAccountInfo> _providerAccounts;
    private Dictionary<LoggingType, NotificationEvent> _notifEvents;
    private Guid _selectedProviderAccountId;
    private SMTPSettings _smtpSettings;
    private string _localizationFilename;
    #endregion

    #region constructors

    public OptionsForm()
    {
        // The control fields have no initializers, so each stays null until the designer's
        // InitializeComponent assigns it; no control may be touched before this call.
        this.InitializeComponent();
    }

    #endregion

    #region form events
    protected override void Dispose(bool disposing)
    {
        // disposing is true on an explicit Dispose call and false from the finalizer. Only on the
        // explicit path may other managed objects, such as the container, be released.
        if (disposing)
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }
        // This runs on both paths, so Form still frees its window handle and child controls when
        // disposing is false.
        base.Dispose(disposing);
    }
    #endregion

}
