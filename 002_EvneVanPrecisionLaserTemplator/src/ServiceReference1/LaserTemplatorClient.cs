namespace EvneVan.PrecisionLaserTemplator.ServiceReference1 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class LaserTemplatorClient : System.ServiceModel.ClientBase<ILaserTemplator>, ILaserTemplator {
        
        public LaserTemplatorClient() {
        }
        
        public LaserTemplatorClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LaserTemplatorClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LaserTemplatorClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LaserTemplatorClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public EvneVan.PrecisionLaserTemplator.ServiceReference1.UpdateStatisticsResponse UpdateStatistics(EvneVan.PrecisionLaserTemplator.ServiceReference1.UpdateStatisticsRequest request) {
            return base.Channel.UpdateStatistics(request);
        }
        
        public EvneVan.PrecisionLaserTemplator.ServiceReference1.AutoRegisterResponse AutoRegister(EvneVan.PrecisionLaserTemplator.ServiceReference1.AutoRegisterRequest request) {
            return base.Channel.AutoRegister(request);
        }
    }
}
