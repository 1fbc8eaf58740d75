/*
 * Declares the ID service's administration operations and a client that sends each call through
 * ClientBase's WCF channel. Arguments and results pass through unchanged. The client takes a named
 * endpoint from the process configuration plus an explicit address. Service errors of the declared
 * kinds arrive as FaultException<T> carrying the listed detail type, and transport failures
 * surface as communication exceptions.
 */
using System.ServiceModel;
using IDManager.DataContracts;

namespace IDManager.Proxy
{
    /// <summary>
    /// The administration contract of the ID manager service.
    /// </summary>
    [ServiceContract]
    public interface IIDAdministration
    {
        /// <summary>Null name and context ask for all counters.</summary>
        [OperationContract]
        CounterInfo[] GetCounters(string name, NameValuePair[] context);

        [OperationContract]
        [FaultContract(typeof(InvalidParametersException))]
        [FaultContract(typeof(CounterAlreadyExistException))]
        short AddCounter(CounterInfo counter);

        /// <summary>
        /// Both counters are sent whole: the service is given the old state along with the new one.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(InvalidParametersException))]
        [FaultContract(typeof(CounterDoesntExistException))]
        void ReviseCounter(CounterInfo current, CounterInfo old);

        [OperationContract]
        [FaultContract(typeof(InvalidParametersException))]
        [FaultContract(typeof(CounterDoesntExistException))]
        void NullifyCounter(string name, NameValuePair[] context);
    }

    public class IDAdministrationClient : ClientBase<IIDAdministration>, IIDAdministration
    {
        /// <summary>
        /// endpointConfigurationName must name a client endpoint in the configuration that is read
        /// when the client is constructed. remoteAddress replaces the address that endpoint
        /// declares.
        /// </summary>
        public IDAdministrationClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public CounterInfo[] GetCounters(string name, NameValuePair[] context)
        {
            return Channel.GetCounters(name, context);
        }

        public short AddCounter(CounterInfo counter)
        {
            return Channel.AddCounter(counter);
        }

        public void ReviseCounter(CounterInfo current, CounterInfo old)
        {
            Channel.ReviseCounter(current, old);
        }

        public void NullifyCounter(string name, NameValuePair[] context)
        {
            Channel.NullifyCounter(name, context);
        }
    }
}
