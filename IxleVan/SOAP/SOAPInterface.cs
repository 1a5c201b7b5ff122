/*
 * Calls a remote SOAP service over HTTP in RPC style, with one method for each remote operation,
 * all in the urn:SoapAdapterInterfaceUrn namespace. Each method packs its string arguments into an
 * object array in parameter order. The inherited Invoke sends the request and reads the reply, and
 * the method returns the first reply value as a string. The constructor fixes the endpoint and
 * timeout, so a caller creates one instance per endpoint URL and then calls operations on it.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;


namespace IxleVan.SOAP
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "WelroLiaServiceSoapBinding", Namespace = "urn:SoapAdapterInterfaceUrn")]
    public class SOAPInterface : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public SOAPInterface(string WelroLiaURL)
        {
            this.Url = WelroLiaURL;
            // Timeout is in milliseconds, so a call that gets no reply within five seconds fails
            // with an exception from the inherited protocol class.
            this.Timeout = 5000;
        }               
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "urn:SoapAdapterInterfaceUrn", ResponseNamespace = "urn:SoapAdapterInterfaceUrn")]
        public string processActionStatusEvent(string adapterId, string xmlRegisterstring)
        {
            object[] results = this.Invoke("processActionStatusEvent", new object[] { adapterId, xmlRegisterstring });
            // The first reply value is cast to string, so a reply of any other type makes the cast
            // throw.
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "urn:SoapAdapterInterfaceUrn", ResponseNamespace = "urn:SoapAdapterInterfaceUrn")]
        public string queryActionEvent(string adapterId)
        {
            object[] results = this.Invoke("queryActionEvent", new object[] { adapterId });
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "urn:SoapAdapterInterfaceUrn", ResponseNamespace = "urn:SoapAdapterInterfaceUrn")]
        public string queryActionEvents(string adapterId)
        {
            object[] results = this.Invoke("queryActionEvents", new object[] { adapterId });
            return ((string)(results[0]));
        }
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "urn:SoapAdapterInterfaceUrn", ResponseNamespace = "urn:SoapAdapterInterfaceUrn")]
        public string processTaskEvent(string xmlEventstring, string persistent, string durable)
        {
            object[] results = this.Invoke("processTaskEvent", new object[] { xmlEventstring, persistent, durable});
            return ((string)(results[0]));
        }       
    }         
}
