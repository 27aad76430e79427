#pragma warning disable 1591

namespace JallaLin.WebUpdating {
    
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
