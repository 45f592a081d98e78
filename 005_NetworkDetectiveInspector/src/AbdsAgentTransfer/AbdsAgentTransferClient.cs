#pragma warning disable 1591

namespace NetworkDetectiveInspector.AbdsAgentTransfer {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AbdsAgentTransferClient : System.ServiceModel.ClientBase<IAbdsAgentTransfer>, IAbdsAgentTransfer {
        
        public AbdsAgentTransferClient() {
        }
        
        public AbdsAgentTransferClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AbdsAgentTransferClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AbdsAgentTransferClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AbdsAgentTransferClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AbdsAgentResponse IAbdsAgentTransfer.GetAbdsAgent(AbdsAgentRequest request) {
            return base.Channel.GetAbdsAgent(request);
        }
        
        public void GetAbdsAgent(ref string ApplianceId, ref string FileName, ref string Platform, ref byte[] FileBytes) {
            AbdsAgentRequest inValue = new AbdsAgentRequest();
            inValue.ApplianceId = ApplianceId;
            inValue.FileName = FileName;
            inValue.Platform = Platform;
            inValue.FileBytes = FileBytes;
            AbdsAgentResponse retVal = ((IAbdsAgentTransfer)(this)).GetAbdsAgent(inValue);
            ApplianceId = retVal.ApplianceId;
            FileName = retVal.FileName;
            Platform = retVal.Platform;
            FileBytes = retVal.FileBytes;
        }
        
        public System.Threading.Tasks.Task<AbdsAgentResponse> GetAbdsAgentAsync(AbdsAgentRequest request) {
            return base.Channel.GetAbdsAgentAsync(request);
        }
    }
}
#pragma warning restore 1591
