namespace JallaLin.WebUpdating {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class needUpdatebyCredentialRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="needUpdatebyCredential", Namespace="http://webservice.vendor.example/", Order=0)]
        public JallaLin.WebUpdating.needUpdatebyCredentialRequestBody Body;
        
        public needUpdatebyCredentialRequest() {
        }
        
        public needUpdatebyCredentialRequest(JallaLin.WebUpdating.needUpdatebyCredentialRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class needUpdatebyCredentialRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string username;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string password;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string category;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public long revision;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string messageOut;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class needUpdatebyCredentialResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="needUpdatebyCredentialResponse", Namespace="http://webservice.vendor.example/", Order=0)]
        public JallaLin.WebUpdating.needUpdatebyCredentialResponseBody Body;
        
        public needUpdatebyCredentialResponse() {
        }
        
        public needUpdatebyCredentialResponse(JallaLin.WebUpdating.needUpdatebyCredentialResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class needUpdatebyCredentialResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool needUpdatebyCredentialResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string messageOut;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public long revisionNumberOut;
        
        public needUpdatebyCredentialResponseBody() {
        }
        
        public needUpdatebyCredentialResponseBody(bool needUpdatebyCredentialResult, string messageOut, long revisionNumberOut) {
            this.needUpdatebyCredentialResult = needUpdatebyCredentialResult;
            this.messageOut = messageOut;
            this.revisionNumberOut = revisionNumberOut;
        }
    }
}
