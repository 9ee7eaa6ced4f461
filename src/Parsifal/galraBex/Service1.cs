using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
namespace Parsifal.galraBex
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
	public class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		private System.Threading.SendOrPostCallback HelloWorldOperationCompleted;
		
		private System.Threading.SendOrPostCallback getIPOperationCompleted;
		
		private System.Threading.SendOrPostCallback CreateXMLOperationCompleted;
		
		private bool useDefaultCredentialsSetExplicitly;
		
		public Service1() {
			this.Url = global::Parsifal.Properties.Settings.Default.Parsifal_galraBex_Service1;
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
		
		public event HelloWorldCompletedEventHandler HelloWorldCompleted;
		
		public event getIPCompletedEventHandler getIPCompleted;
		
		public event CreateXMLCompletedEventHandler CreateXMLCompleted;
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/HelloWorld", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string HelloWorld() {
			object[] results = this.Invoke("HelloWorld", new object[0]);
			return ((string)(results[0]));
		}
		
		public void HelloWorldAsync() {
			this.HelloWorldAsync(null);
		}
		
		public void HelloWorldAsync(object userState) {
			if ((this.HelloWorldOperationCompleted == null)) {
				this.HelloWorldOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHelloWorldOperationCompleted);
			}
			this.InvokeAsync("HelloWorld", new object[0], this.HelloWorldOperationCompleted, userState);
		}
		
		private void OnHelloWorldOperationCompleted(object arg) {
			if ((this.HelloWorldCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.HelloWorldCompleted(this, new HelloWorldCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getIP", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string getIP() {
			object[] results = this.Invoke("getIP", new object[0]);
			return ((string)(results[0]));
		}
		
		public void getIPAsync() {
			this.getIPAsync(null);
		}
		
		public void getIPAsync(object userState) {
			if ((this.getIPOperationCompleted == null)) {
				this.getIPOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetIPOperationCompleted);
			}
			this.InvokeAsync("getIP", new object[0], this.getIPOperationCompleted, userState);
		}
		
		private void OngetIPOperationCompleted(object arg) {
			if ((this.getIPCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.getIPCompleted(this, new getIPCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateXML", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void CreateXML() {
			this.Invoke("CreateXML", new object[0]);
		}
		
		public void CreateXMLAsync() {
			this.CreateXMLAsync(null);
		}
		
		public void CreateXMLAsync(object userState) {
			if ((this.CreateXMLOperationCompleted == null)) {
				this.CreateXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateXMLOperationCompleted);
			}
			this.InvokeAsync("CreateXML", new object[0], this.CreateXMLOperationCompleted, userState);
		}
		
		private void OnCreateXMLOperationCompleted(object arg) {
			if ((this.CreateXMLCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.CreateXMLCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
}
