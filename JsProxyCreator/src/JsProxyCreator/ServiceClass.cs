/*
 * Records a type's namespace and name, and wraps each public method carrying WebGet or WebInvoke
 * in a ServiceMethod, in the order reflection returns them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel.Web;

namespace RestCake.JsProxyCreator
{
    // a ServiceContract class and its operations, the public methods marked [WebGet] or [WebInvoke]
    internal class ServiceClass
    {
        public string Namespace { get; private set; }
        public string Name { get; private set; }
        public List<ServiceMethod> Methods { get; private set; }

        public ServiceClass(Type type)
        {
            Namespace = type.Namespace;
            Name = type.Name;
            Methods = new List<ServiceMethod>();

            // GetMethods also yields inherited public methods such as ToString, which the
            // attribute check drops; the false argument ignores attributes declared only on a base
            // method.
            foreach (MethodInfo mi in type.GetMethods())
                if (mi.IsDefined(typeof(WebGetAttribute), false) || mi.IsDefined(typeof(WebInvokeAttribute), false))
                    Methods.Add(new ServiceMethod(mi));
        }
    }
}
