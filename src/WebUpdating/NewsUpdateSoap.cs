namespace JallaLin.WebUpdating
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(Namespace = "http://webservice.vendor.example/", ConfigurationName = "WebUpdating.NewsUpdateSoap")]
    public interface NewsUpdateSoap
    {
        [System.ServiceModel.OperationContract(Action = "http://webservice.vendor.example/needUpdatebyCredential", ReplyAction = "*")]
        needUpdatebyCredentialResponse needUpdatebyCredential(needUpdatebyCredentialRequest request);
    }
}
