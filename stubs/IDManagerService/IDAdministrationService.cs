// Replacement for the ID manager service, a server that can't be had here: it serves the snap-in's
// administration contract on basicHttpBinding and keeps the counters in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using IDManager.DataContracts;
using IDManager.Proxy;

namespace IDManagerService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class IDAdministrationService : IIDAdministration
    {
        private readonly List<CounterInfo> counters = new List<CounterInfo>();
        private int lastID;

        /// <summary>Serves a new, empty service at http://localhost:port/name.</summary>
        public static ServiceHost Open(string port, string name)
        {
            Uri address = new Uri("http://localhost:" + port + "/" + name);
            ServiceHost host = new ServiceHost(new IDAdministrationService(), address);
            host.AddServiceEndpoint(typeof(IIDAdministration), new BasicHttpBinding(), address);
            host.Open();
            return host;
        }

        public CounterInfo[] GetCounters(string name, NameValuePair[] context)
        {
            lock (counters)
                return counters.Where(c => (name == null || c.Name == name) && (context == null || SameContext(c.Context, context))).ToArray();
        }

        public short AddCounter(CounterInfo counter)
        {
            lock (counters)
            {
                Validate(counter);
                if (Find(counter.Name, counter.Context) != null)
                    throw Fault(new CounterAlreadyExistException { ErrorMessage = "A counter named " + counter.Name + " with this context exists." });
                counter.ID = ++lastID;
                counters.Add(counter);
                return (short)counter.ID;
            }
        }

        public void ReviseCounter(CounterInfo current, CounterInfo old)
        {
            lock (counters)
            {
                int index = counters.FindIndex(c => c.ID == old.ID);
                if (index == -1)
                    throw Fault(new CounterDoesntExistException { ErrorMessage = "The counter " + old.Name + " does not exist." });
                Validate(current);
                current.ID = old.ID;
                counters[index] = current;
            }
        }

        public void NullifyCounter(string name, NameValuePair[] context)
        {
            lock (counters)
            {
                CounterInfo counter = Find(name, context);
                if (counter == null)
                    throw Fault(new CounterDoesntExistException { ErrorMessage = "The counter " + name + " does not exist." });
                counters.Remove(counter);
            }
        }

        private CounterInfo Find(string name, NameValuePair[] context)
        {
            return counters.FirstOrDefault(c => c.Name == name && SameContext(c.Context, context));
        }

        /// <summary>The same pairs, in any order; no context is an empty one.</summary>
        private static bool SameContext(NameValuePair[] a, NameValuePair[] b)
        {
            a = a ?? new NameValuePair[0];
            b = b ?? new NameValuePair[0];
            return a.Length == b.Length && a.All(p => b.Any(q => q.Name == p.Name && q.Value == p.Value));
        }

        private static void Validate(CounterInfo counter)
        {
            string error = null;
            if (String.IsNullOrEmpty(counter.Name))
                error = "The counter has no name.";
            else if (counter.IncrementalComponents == null || counter.IncrementalComponents.Length == 0)
                error = "The counter has no incremental component.";
            else if (counter.ValabilityEnd < counter.ValabilityStart)
                error = "The end of validity is before its start.";
            if (error != null) throw Fault(new InvalidParametersException { ErrorMessage = error });
        }

        private static FaultException<T> Fault<T>(T detail)
        {
            return new FaultException<T>(detail, (string)typeof(T).GetProperty("ErrorMessage").GetValue(detail, null));
        }
    }
}
