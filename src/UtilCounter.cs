/*
 * UtilCounter keeps one shared client for the ID administration service and a cache of the
 * counters it returns, and wraps the calls to list, add, revise and remove counters. Static fields
 * read the endpoint server, port and service name from the DLL's settings when the type is first
 * used. ServiceEndpoint joins them into the URL that loadSaClient uses to build the client. The
 * four counter calls run inside a DllConfig scope and report service errors in a message box,
 * returning a flag or code instead of throwing. RefreshProxy rebuilds the client and empties the
 * cache, so LoadCounters must run again before Counters holds data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Windows.Forms;
using IDManager.DataContracts;
using IDManager.Proxy;
using MinoTia.DllConfig;
using Common;
using System.IO;





namespace DALTELIX.IDManager
{
    class UtilCounter
    {
        /// <summary>
        /// Passed with DllPath to Util.GetConfigSetting and Util.SetConfigSetting; ConfigFile is
        /// the matching name given to DllConfig.
        /// </summary>
        public const string DllFile = "MMC.IDManager.dll";  

        #region Member Variables

        #region MemberShip
        /// <summary>
        /// Returns the same list instance that LoadCounters and RefreshProxy clear and refill, so a
        /// reference kept by a caller sees those changes; it is empty until a load succeeds.
        /// </summary>
        public static List<CounterInfo> Counters
        {
            get { return _Counters; }
        }

        private static List<CounterInfo> _Counters = new List<CounterInfo>();

        #endregion

        #endregion
        public static string DllPath
        {
            get
            {
                // Settings are located next to the loaded assembly, not the host process's
                // directory.
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

        }
        public static string ConfigFile
        {
            get
            {
                return "MMC.IDManager.dll.config";
            }
        }



        private static IDAdministrationClient loadSaClient()
        {
            try
            {


                // The client is built while this DllConfig scope is open, and the scope is
                // disposed on return; each later service call opens its own scope again.
                using (DllConfig config = new DllConfig(DllPath, ConfigFile))
                {
                    var dns = System.ServiceModel.EndpointIdentity.CreateDnsIdentity("IWHM3Services");
                    // The address comes from ServiceEndpoint, and the expected DNS identity of the
                    // service is fixed.
                    var endPoint = new
                         System.ServiceModel.EndpointAddress(
                            new Uri(ServiceEndpoint), dns);

                    // "RuntimeCounterInfoAdministration" selects the endpoint configuration, while
                    // endPoint supplies the address built above.
                    return new IDAdministrationClient("RuntimeCounterInfoAdministration", endPoint);
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack; when this runs from the saClient field
                // initializer, the failure surfaces as a failed type initialization.
                throw;
            }
        }
        private static string serviceEndpointServer = Util.GetConfigSetting("ServiceEndpointServer", DllPath, DllFile);
        public static string ServiceEndpointServer
        {
            get
            {

                return serviceEndpointServer;
            }
            set
            {
                // A null value is ignored, leaving both the field and the stored setting
                // unchanged; an empty string is accepted and saved.
                if (value != null)
                {
                    serviceEndpointServer = value;
                    Util.SetConfigSetting("ServiceEndpointServer", value, DllPath, DllFile);
                }

            }
        }

        private static string serviceEndpointPort = Util.GetConfigSetting("ServiceEndpointPort", DllPath, DllFile);
        public static string ServiceEndpointPort
        {
            get
            {

                return serviceEndpointPort;
            }
            set
            {
                if (value != null)
                {
                    // A new port only affects calls after RefreshProxy rebuilds the client.
                    serviceEndpointPort = value;
                    Util.SetConfigSetting("ServiceEndpointPort", value, DllPath, DllFile);
                }
            }
        }

        public static string ServiceEndpoint
        {
            get
            {
                return "http://" + serviceEndpointServer + ":" + serviceEndpointPort + "/" + serviceName;
            }
        }
        private static string stsServer = Util.GetConfigSetting("STSServer", DllPath, DllFile);
        public static string STSServer
        {
            get
            {

                return stsServer;
            }
            set
            {
                if (value != null)
                {
                    stsServer = value;
                    Util.SetConfigSetting("STSServer", value, DllPath, DllFile);
                }

            }
        }

        private static string stsPort = Util.GetConfigSetting("STSPort", DllPath, DllFile);
        public static string STSPort
        {
            get
            {

                return stsPort;
            }
            set
            {
                if (value != null)
                {
                    stsPort = value;
                    Util.SetConfigSetting("STSPort", value, DllPath, DllFile);
                }

            }
        }

        public static string serviceName = Util.GetConfigSetting("AdministeredService", UtilCounter.DllPath, DllFile);
        /// <summary>
        /// Static initializers run in textual order, so this must stay below the endpoint fields;
        /// declared above them, ServiceEndpoint would be built from null values.
        /// </summary>
        private static IDAdministrationClient saClient = loadSaClient();

        /// <summary>
        /// The client's address is fixed when it is constructed, so a changed server or port only
        /// takes effect here. If loadSaClient throws, saClient still refers to the closed client
        /// and the cache is not cleared.
        /// </summary>
        public static void RefreshProxy()
        {
            // A channel faulted by a failed call cannot be closed, only aborted.
            if (saClient.State == CommunicationState.Faulted)
            {
                saClient.Abort();
            }
            else
            {
                saClient.Close();
            }
            saClient = loadSaClient();
            Counters.Clear();
            isCacheLoaded = false;
        }
        //Cached objects
        private static bool isCacheLoaded = false;
        /// <summary>
        /// Set by the first successful LoadCounters. A later failed load empties Counters but
        /// leaves this flag as it was; only RefreshProxy resets it.
        /// </summary>
        public static bool IsCacheLoaded
        {
            get { return isCacheLoaded; }
        }

        public static void LoadCounters()
        {
            using (DllConfig config = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    // Clearing first makes a reload replace the list instead of appending to it;
                    // if the fetch fails, the list stays empty.
                    Counters.Clear();
                   
                    
                    Counters.AddRange(saClient.GetCounters(null, null));
                    isCacheLoaded = true;
                }
                catch (Exception exp)
                {
                    // The user sees only the outer message, while the full exception chain with
                    // stack traces goes to Trace.
                    MessageBox.Show(exp.Message);

                    StringBuilder message = new StringBuilder();
                    // Walks the InnerException chain; an exception with one inner exception gives
                    // two blocks, each followed by a line of asterisks.
                    while (exp != null)
                    {
                        message.AppendLine(exp.Message);
                        message.AppendLine(exp.StackTrace);
                        message.AppendLine("***********************************************************");
                        exp = exp.InnerException;
                    }





                    System.Diagnostics.Trace.WriteLine(message.ToString());



                }
            }
        }

        public static Int32 CreateCounter(CounterInfo counter)
        {
            // Stays -1 whenever an exception is caught; otherwise it holds the short returned by
            // AddCounter, widened to Int32 on return.
            short result = -1;
            using (DllConfig config = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    result = saClient.AddCounter(counter);
                }
                catch (FaultException<InvalidParametersException> ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Detail.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<CounterAlreadyExistException> ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Detail.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception _e)
                {
                    System.Windows.Forms.MessageBox.Show(_e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return result;

        }

        public static Boolean UpdateCounter(CounterInfo currentCounter, CounterInfo oldCounter)
        {
            using (DllConfig config = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    // Returns true only if ReviseCounter completes; the current and old versions
                    // are both sent to the service.
                    saClient.ReviseCounter(currentCounter, oldCounter);
                    return true;
                }
                catch (FaultException<InvalidParametersException> ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Detail.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<CounterDoesntExistException> ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Detail.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception _e)
                {
                    System.Windows.Forms.MessageBox.Show(_e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return false;

        }

        public static Boolean DeleteCounter(CounterInfo counter)
        {
            using (DllConfig config = new DllConfig(DllPath, ConfigFile))
            {
                try
                {
                    // Only the counter's Name and Context identify it to the service.
                    saClient.NullifyCounter(counter.Name, counter.Context);
                    return true;
                }
                catch (FaultException<InvalidParametersException> ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Detail.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (FaultException<CounterDoesntExistException> ex)
                {
                    // A counter that is already missing on the server counts as deleted, so
                    // CounterNode.OnDelete still removes its row. Any other failure returns false,
                    // which stops OnDelete before the remaining selected rows.
                    System.Windows.Forms.MessageBox.Show(ex.Detail.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return true;
                }
                catch (Exception _e)
                {
                    System.Windows.Forms.MessageBox.Show(_e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return false;
        }
    }
}
