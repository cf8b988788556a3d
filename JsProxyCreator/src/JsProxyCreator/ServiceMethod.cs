using System;
using System.Reflection;
using System.ServiceModel.Web;

namespace RestCake.JsProxyCreator
{
    // an OperationContract: its name, parameters, HTTP method and UriTemplate
    internal class ServiceMethod
    {
        private readonly ParameterInfo[] parameters;

        public string Name { get; private set; }
        public string HttpMethod { get; private set; }
        public string UriTemplate { get; private set; }

        public ServiceMethod(MethodInfo mi)
        {
            Name = mi.Name;
            parameters = mi.GetParameters();

            // where the UriTemplate is unset, WCF uses the method's name, and for a WebGet
            // each parameter in the query string
            WebGetAttribute get = (WebGetAttribute)Attribute.GetCustomAttribute(mi, typeof(WebGetAttribute));
            if (get != null)
            {
                HttpMethod = "GET";
                UriTemplate = get.UriTemplate ?? Name + (parameters.Length == 0 ? "" :
                    "?" + string.Join("&", Array.ConvertAll(GetParamNames(), p => p + "={" + p + "}")));
            }
            else
            {
                WebInvokeAttribute invoke = (WebInvokeAttribute)Attribute.GetCustomAttribute(mi, typeof(WebInvokeAttribute));
                HttpMethod = invoke.Method ?? "POST";
                UriTemplate = invoke.UriTemplate ?? Name;
            }
        }

        public string[] GetParamNames()
        {
            return Array.ConvertAll(parameters, p => p.Name);
        }
    }
}
