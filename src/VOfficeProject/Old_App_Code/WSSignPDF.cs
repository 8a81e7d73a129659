using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VOfficeProject.Old_App_Code
{
    namespace WSSignPDF
    {
        /// <remarks/>
        [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [WebServiceBindingAttribute(Name = "SignPDFSoap", Namespace = "http://ca.gov.vn/")]
        public class SignPDF : System.Web.Services.Protocols.SoapHttpClientProtocol
        {

            private System.Threading.SendOrPostCallback SignOperationCompleted;

            /// <remarks/>
            public SignPDF()
            {
                this.Url = System.Configuration.ConfigurationManager.AppSettings["SignMobileURL"];
            }

            /// <remarks/>
            public event SignCompletedEventHandler SignCompleted;

            /// <remarks/>
            [SoapDocumentMethodAttribute("http://ca.gov.vn/Sign", RequestNamespace = "http://ca.gov.vn/", ResponseNamespace = "http://ca.gov.vn/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            [return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
            public byte[] Sign([System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] inPdf, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] imgBuff, string PIN, string signerEmail, int sigType, string sigText, int page, int llx, int lly, int width, int height, string tsaUrl)
            {
                object[] results = this.Invoke("Sign", new object[] {
                    inPdf,
                    imgBuff,
                    PIN,
                    signerEmail,
                    sigType,
                    sigText,
                    page,
                    llx,
                    lly,
                    width,
                    height,
                    tsaUrl});
                return ((byte[])(results[0]));
            }

            /// <remarks/>
            public System.IAsyncResult BeginSign(byte[] inPdf, byte[] imgBuff, string PIN, string signerEmail, int sigType, string sigText, int page, int llx, int lly, int width, int height, string tsaUrl, System.AsyncCallback callback, object asyncState)
            {
                return this.BeginInvoke("Sign", new object[] {
                    inPdf,
                    imgBuff,
                    PIN,
                    signerEmail,
                    sigType,
                    sigText,
                    page,
                    llx,
                    lly,
                    width,
                    height,
                    tsaUrl}, callback, asyncState);
            }

            /// <remarks/>
            public byte[] EndSign(System.IAsyncResult asyncResult)
            {
                object[] results = this.EndInvoke(asyncResult);
                return ((byte[])(results[0]));
            }

            /// <remarks/>
            public void SignAsync(byte[] inPdf, byte[] imgBuff, string PIN, string signerEmail, int sigType, string sigText, int page, int llx, int lly, int width, int height, string tsaUrl)
            {
                this.SignAsync(inPdf, imgBuff, PIN, signerEmail, sigType, sigText, page, llx, lly, width, height, tsaUrl, null);
            }

            /// <remarks/>
            public void SignAsync(byte[] inPdf, byte[] imgBuff, string PIN, string signerEmail, int sigType, string sigText, int page, int llx, int lly, int width, int height, string tsaUrl, object userState)
            {
                if ((this.SignOperationCompleted == null))
                {
                    this.SignOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSignOperationCompleted);
                }
                this.InvokeAsync("Sign", new object[] {
                        inPdf,
                        imgBuff,
                        PIN,
                        signerEmail,
                        sigType,
                        sigText,
                        page,
                        llx,
                        lly,
                        width,
                        height,
                        tsaUrl}, this.SignOperationCompleted, userState);
            }

            private void OnSignOperationCompleted(object arg)
            {
                if ((this.SignCompleted != null))
                {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.SignCompleted(this, new SignCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }

            /// <remarks/>
            public new void CancelAsync(object userState)
            {
                base.CancelAsync(userState);
            }
        }

        /// <remarks/>
        [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
        public delegate void SignCompletedEventHandler(object sender, SignCompletedEventArgs e);

        /// <remarks/>
        [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        public class SignCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
        {

            private object[] results;

            internal SignCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            /// <remarks/>
            public byte[] Result
            {
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return ((byte[])(this.results[0]));
                }
            }
        }
    }
}
