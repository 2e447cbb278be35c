/*
 * Client-side WCF contract for a service with two operations. UpdateStatistics sends an array of
 * UserStatistic tag and count pairs and gets an empty reply. AutoRegister sends and receives empty
 * messages. Calls go through ILaserTemplator, and every message is a wrapped message contract, so
 * each body sits inside an element named after its operation.
 */
namespace EvneVan.PrecisionLaserTemplator.ServiceReference1 {
    [System.Runtime.Serialization.DataContractAttribute(Name="UserStatistic", Namespace="http://schemas.datacontract.org/2004/07/EvneVan.Web.Contract.Entity")]
    public partial class UserStatistic {
        
        /// <summary>
        /// Serialized as a data member of the UserStatistic contract, whose name and namespace must
        /// match the service's for the two sides to read each other's values.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Count { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tag { get; set; }
    }
    
    /// <summary>
    /// ConfigurationName is the contract name an endpoint in the client configuration must give for
    /// this interface to find its binding and address.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.ILaserTemplator")]
    public interface ILaserTemplator {
        
        /// <summary>
        /// The Action and ReplyAction strings must equal the service's; the response wrapper has no
        /// members, so a return only confirms the call went through.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILaserTemplator/UpdateStatistics", ReplyAction="http://tempuri.org/ILaserTemplator/UpdateStatisticsResponse")]
        EvneVan.PrecisionLaserTemplator.ServiceReference1.UpdateStatisticsResponse UpdateStatistics(EvneVan.PrecisionLaserTemplator.ServiceReference1.UpdateStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILaserTemplator/AutoRegister", ReplyAction="http://tempuri.org/ILaserTemplator/AutoRegisterResponse")]
        EvneVan.PrecisionLaserTemplator.ServiceReference1.AutoRegisterResponse AutoRegister(EvneVan.PrecisionLaserTemplator.ServiceReference1.AutoRegisterRequest request);
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateStatistics", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateStatisticsRequest {
        
        /// <summary>
        /// The only body member, so Order 0 places it first inside the UpdateStatistics wrapper
        /// element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public EvneVan.PrecisionLaserTemplator.ServiceReference1.UserStatistic[] Statistics;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateStatisticsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateStatisticsResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="AutoRegister", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AutoRegisterRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="AutoRegisterResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AutoRegisterResponse {
    }
}
