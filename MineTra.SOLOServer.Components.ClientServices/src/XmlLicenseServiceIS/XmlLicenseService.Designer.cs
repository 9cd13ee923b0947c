namespace MineTra.SOLOServer.Components.ClientServices.XmlLicenseServiceIS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="XmlLicenseServiceSoap", Namespace="http://secure.garravan.com/solo/webservices/")]
    public class XmlLicenseService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public XmlLicenseService() {
            this.Url = global::MineTra.SOLOServer.Components.ClientServices.Properties.Settings.Default.ClientServices_com_garravan_secure_XmlLicenseService;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://secure.garravan.com/solo/webservices/InfoCheck", RequestNamespace="http://secure.garravan.com/solo/webservices/", ResponseNamespace="http://secure.garravan.com/solo/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("output")]
        public System.Xml.XmlNode InfoCheck(System.Xml.XmlNode input) {
            object[] results = this.Invoke("InfoCheck", new object[] {
                        input});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://secure.garravan.com/solo/webservices/UpdateCheck", RequestNamespace="http://secure.garravan.com/solo/webservices/", ResponseNamespace="http://secure.garravan.com/solo/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("output")]
        public System.Xml.XmlNode UpdateCheck(System.Xml.XmlNode input) {
            object[] results = this.Invoke("UpdateCheck", new object[] {
                        input});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://secure.garravan.com/solo/webservices/Register", RequestNamespace="http://secure.garravan.com/solo/webservices/", ResponseNamespace="http://secure.garravan.com/solo/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("output")]
        public System.Xml.XmlNode Register(System.Xml.XmlNode input) {
            object[] results = this.Invoke("Register", new object[] {
                        input});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://secure.garravan.com/solo/webservices/UpdateRegistration", RequestNamespace="http://secure.garravan.com/solo/webservices/", ResponseNamespace="http://secure.garravan.com/solo/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("output")]
        public System.Xml.XmlNode UpdateRegistration(System.Xml.XmlNode input) {
            object[] results = this.Invoke("UpdateRegistration", new object[] {
                        input});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://secure.garravan.com/solo/webservices/ValidateRegistration", RequestNamespace="http://secure.garravan.com/solo/webservices/", ResponseNamespace="http://secure.garravan.com/solo/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("output")]
        public System.Xml.XmlNode ValidateRegistration(System.Xml.XmlNode input) {
            object[] results = this.Invoke("ValidateRegistration", new object[] {
                        input});
            return ((System.Xml.XmlNode)(results[0]));
        }
    }
}
