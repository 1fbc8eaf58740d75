using System;
using System.IO;
using System.Runtime.Serialization;

namespace IDManager.DataContracts
{
    /// <summary>
    /// A counter of the ID service. CurrentValue is the identifier its components give now.
    /// </summary>
    [DataContract]
    public class CounterInfo
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public DateTime ValabilityStart { get; set; }
        [DataMember]
        public DateTime ValabilityEnd { get; set; }
        [DataMember]
        public bool CanReleaseID { get; set; }
        [DataMember]
        public string CurrentValue { get; set; }
        [DataMember]
        public NameValuePair[] Context { get; set; }
        [DataMember]
        public FixedComponent[] FixedComponents { get; set; }
        [DataMember]
        public IncrementalComponent[] IncrementalComponents { get; set; }

        /// <summary>
        /// A deep copy, so later edits of this counter leave the copy as it was.
        /// </summary>
        public CounterInfo Clone()
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(CounterInfo));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, this);
                stream.Position = 0;
                return (CounterInfo)serializer.ReadObject(stream);
            }
        }
    }

    [DataContract]
    public class NameValuePair
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Value { get; set; }
    }

    [DataContract]
    public class FixedComponent
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public int Position { get; set; }
    }

    [DataContract]
    public class IncrementalComponent
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Step { get; set; }
        [DataMember]
        public long StartValue { get; set; }
        [DataMember]
        public long EndValue { get; set; }
        [DataMember]
        public long CurrentValue { get; set; }
        [DataMember]
        public int Position { get; set; }
    }

    /// <summary>Fault detail: the counter sent is not valid.</summary>
    [DataContract]
    public class InvalidParametersException
    {
        [DataMember]
        public string ErrorMessage { get; set; }
    }

    /// <summary>Fault detail: a counter with the same name and context exists.</summary>
    [DataContract]
    public class CounterAlreadyExistException
    {
        [DataMember]
        public string ErrorMessage { get; set; }
    }

    /// <summary>Fault detail: no such counter exists.</summary>
    [DataContract]
    public class CounterDoesntExistException
    {
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
