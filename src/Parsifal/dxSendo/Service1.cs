using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
namespace Parsifal.dxSendo
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
	public class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		public Service1() {
			this.Url = global::Parsifal.Properties.Settings.Default.Parsifal_dxSendo_Service1;
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Sendo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int Sendo(string key, string subject, string body) {
			object[] results = this.Invoke("Sendo", new object[] {
						key,
						subject,
						body});
			return ((int)(results[0]));
		}
	}
}
