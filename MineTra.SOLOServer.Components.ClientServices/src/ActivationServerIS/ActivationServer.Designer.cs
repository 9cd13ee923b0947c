namespace MineTra.SOLOServer.Components.ClientServices.ActivationServerIS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActivationServerSoap", Namespace="http://secure.garravan.com/solo/webservices/")]
    public class ActivationServer : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ActivateLicenseOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        public ActivationServer() {
            this.Url = global::MineTra.SOLOServer.Components.ClientServices.Properties.Settings.Default.ClientServices_ActivationServerIS_ActivationServer;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event ActivateLicenseCompletedEventHandler ActivateLicenseCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://secure.garravan.com/solo/webservices/ActivateLicense", RequestNamespace="http://secure.garravan.com/solo/webservices/", ResponseNamespace="http://secure.garravan.com/solo/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Activation ActivateLicense(int licenseID, string password, int productID, int code1, int code2, int serialNumber, bool requireRegistration) {
            object[] results = this.Invoke("ActivateLicense", new object[] {
                        licenseID,
                        password,
                        productID,
                        code1,
                        code2,
                        serialNumber,
                        requireRegistration});
            return ((Activation)(results[0]));
        }
        
        public void ActivateLicenseAsync(int licenseID, string password, int productID, int code1, int code2, int serialNumber, bool requireRegistration) {
            this.ActivateLicenseAsync(licenseID, password, productID, code1, code2, serialNumber, requireRegistration, null);
        }
        
        public void ActivateLicenseAsync(int licenseID, string password, int productID, int code1, int code2, int serialNumber, bool requireRegistration, object userState) {
            if ((this.ActivateLicenseOperationCompleted == null)) {
                this.ActivateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseOperationCompleted);
            }
            this.InvokeAsync("ActivateLicense", new object[] {
                        licenseID,
                        password,
                        productID,
                        code1,
                        code2,
                        serialNumber,
                        requireRegistration}, this.ActivateLicenseOperationCompleted, userState);
        }
        
        private void OnActivateLicenseOperationCompleted(object arg) {
            if ((this.ActivateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateLicenseCompleted(this, new ActivateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://secure.garravan.com/solo/webservices/")]
    public class Activation {
        
        private int errorCodeField;
        
        private string errorMessageField;
        
        private string productField;
        
        private int licenseIDField;
        
        private int quantityField;
        
        private int regCode1Field;
        
        private int regCode2Field;
        
        private string licenseUpdateField;
        
        private int unlocksLeftField;
        
        public int ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
        
        public string Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        public int LicenseID {
            get {
                return this.licenseIDField;
            }
            set {
                this.licenseIDField = value;
            }
        }
        
        public int Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        public int RegCode1 {
            get {
                return this.regCode1Field;
            }
            set {
                this.regCode1Field = value;
            }
        }
        
        public int RegCode2 {
            get {
                return this.regCode2Field;
            }
            set {
                this.regCode2Field = value;
            }
        }
        
        public string LicenseUpdate {
            get {
                return this.licenseUpdateField;
            }
            set {
                this.licenseUpdateField = value;
            }
        }
        
        public int UnlocksLeft {
            get {
                return this.unlocksLeftField;
            }
            set {
                this.unlocksLeftField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void ActivateLicenseCompletedEventHandler(object sender, ActivateLicenseCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ActivateLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ActivateLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Activation Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Activation)(this.results[0]));
            }
        }
    }
}
