using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;

namespace RestCake.JsProxyCreator
{
    // loads a compiled assembly and finds the WCF REST services in it
    internal class ServiceAssemblyParser
    {
        private readonly Assembly assembly;

        public string AssemblyName { get; private set; }
        public List<ServiceClass> Services { get; private set; }

        // LoadFrom throws FileNotFoundException, BadImageFormatException or FileLoadException
        // for a file that can't be loaded; Main reports each of them
        public ServiceAssemblyParser(string asmPath)
        {
            assembly = Assembly.LoadFrom(asmPath);
            AssemblyName = assembly.GetName().Name;
        }

        // one ServiceClass for each type marked [ServiceContract]
        public void Parse()
        {
            Services = new List<ServiceClass>();

            foreach (Type type in assembly.GetTypes())
                if (type.IsDefined(typeof(ServiceContractAttribute), false))
                    Services.Add(new ServiceClass(type));
        }
    }
}
