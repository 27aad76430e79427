#pragma warning disable 1591

namespace JallaLin.WebUpdating {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3615")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    public partial class needUpdatebyCredentialRequestBody {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string username;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string password;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string category;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public long revision;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string messageOut;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public long revisionNumberOut;
        
        public needUpdatebyCredentialRequestBody() {
        }
        
        public needUpdatebyCredentialRequestBody(string username, string password, string category, long revision, string messageOut, long revisionNumberOut) {
            this.username = username;
            this.password = password;
            this.category = category;
            this.revision = revision;
            this.messageOut = messageOut;
            this.revisionNumberOut = revisionNumberOut;
        }
    }
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3615")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    public partial class needUpdatebyCredentialResponseBody {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool needUpdatebyCredentialResult;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string messageOut;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public long revisionNumberOut;
        
        public needUpdatebyCredentialResponseBody() {
        }
        
        public needUpdatebyCredentialResponseBody(bool needUpdatebyCredentialResult, string messageOut, long revisionNumberOut) {
            this.needUpdatebyCredentialResult = needUpdatebyCredentialResult;
            this.messageOut = messageOut;
            this.revisionNumberOut = revisionNumberOut;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class needUpdatebyCredentialRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public JallaLin.WebUpdating.needUpdatebyCredentialRequestBody Body;
        
        public needUpdatebyCredentialRequest() {
        }
        
        public needUpdatebyCredentialRequest(JallaLin.WebUpdating.needUpdatebyCredentialRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class needUpdatebyCredentialResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public JallaLin.WebUpdating.needUpdatebyCredentialResponseBody Body;
        
        public needUpdatebyCredentialResponse() {
        }
        
        public needUpdatebyCredentialResponse(JallaLin.WebUpdating.needUpdatebyCredentialResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="WebUpdating.NewsUpdateSoap")]
    public partial interface NewsUpdateSoap {
        
        // CODEGEN: Generating message contract since the wrapper name (needUpdatebyCredentialRequest) of message needUpdatebyCredentialRequest does not match the default value (needUpdatebyCredential)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/needUpdatebyCredential", ReplyAction="*")]
        JallaLin.WebUpdating.needUpdatebyCredentialResponse needUpdatebyCredential(JallaLin.WebUpdating.needUpdatebyCredentialRequest request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class NewsUpdateSoapClient : System.ServiceModel.ClientBase<JallaLin.WebUpdating.NewsUpdateSoap>, JallaLin.WebUpdating.NewsUpdateSoap {
        
        public NewsUpdateSoapClient() {
        }
        
        public NewsUpdateSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public NewsUpdateSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NewsUpdateSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NewsUpdateSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JallaLin.WebUpdating.needUpdatebyCredentialResponse JallaLin.WebUpdating.NewsUpdateSoap.needUpdatebyCredential(JallaLin.WebUpdating.needUpdatebyCredentialRequest request) {
            return base.Channel.needUpdatebyCredential(request);
        }
        
        public bool needUpdatebyCredential(string username, string password, string category, long revision, ref string messageOut, ref long revisionNumberOut) {
            JallaLin.WebUpdating.needUpdatebyCredentialRequest inValue = new JallaLin.WebUpdating.needUpdatebyCredentialRequest();
            inValue.Body = new JallaLin.WebUpdating.needUpdatebyCredentialRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.category = category;
            inValue.Body.revision = revision;
            inValue.Body.messageOut = messageOut;
            inValue.Body.revisionNumberOut = revisionNumberOut;
            JallaLin.WebUpdating.needUpdatebyCredentialResponse retVal = ((JallaLin.WebUpdating.NewsUpdateSoap)(this)).needUpdatebyCredential(inValue);
            messageOut = retVal.Body.messageOut;
            revisionNumberOut = retVal.Body.revisionNumberOut;
            return retVal.Body.needUpdatebyCredentialResult;
        }
    }
}
#pragma warning restore 1591
