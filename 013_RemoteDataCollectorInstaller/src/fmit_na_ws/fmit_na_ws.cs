using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace RemoteDataCollectorInstaller.fmit_na_ws
{
    /// <summary>
    /// SOAP client of the portal web service (fmit_na_ws.asmx), with only the calls the installer
    /// makes. The address starts as the RemoteDataCollectorInstaller_fmit_na_ws_fmit_na_ws setting;
    /// MainForm.GetFmitService sets Url from FmitServiceUrl.
    /// </summary>
    [WebServiceBinding(Name = "fmit_na_wsSoap", Namespace = fmit_na_ws.Ns)]
    public class fmit_na_ws : SoapHttpClientProtocol
    {
        public const string Ns = "http://evlatro.com/";

        public fmit_na_ws()
        {
            this.Url = Properties.Settings.Default.RemoteDataCollectorInstaller_fmit_na_ws_fmit_na_ws;
        }

        /// <summary>True when the portal accepts the user name and password.</summary>
        [SoapDocumentMethod(Ns + "ValidateUser", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ValidateUser(string user, string pwd)
        {
            return (bool)this.Invoke("ValidateUser", new object[] { user, pwd })[0];
        }

        /// <summary>The connectors of the user's account; wrong credentials give a SOAP fault.</summary>
        [SoapDocumentMethod(Ns + "GetConnectorsForUser", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Connector[] GetConnectorsForUser(string user, string pwd)
        {
            return (Connector[])this.Invoke("GetConnectorsForUser", new object[] { user, pwd })[0];
        }

        /// <summary>Registers this computer under a registration code (the connector id); returns its device id.</summary>
        [SoapDocumentMethod(Ns + "AddOrangeId", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string AddOrangeId(string registrationCode, string machineName)
        {
            return (string)this.Invoke("AddOrangeId", new object[] { registrationCode, machineName })[0];
        }
    }

    [XmlType(Namespace = fmit_na_ws.Ns)]
    public class Connector
    {
        public string ConnectorId = "";
        public string Name = "";

        public override string ToString()
        {
            return Name + " (" + ConnectorId + ")";
        }
    }
}
