/*
 * Declares a contract covering empty and {id} templates, GET, default POST, PUT, DELETE and a
 * WebGet without a template, so the generated proxies exercise each kind of call; bodies do
 * nothing because only the signatures are read.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Tests
{
    // a small service like the template's, for JsProxyCreator.exe to read from this assembly
    [ServiceContract]
    public class ItemService
    {
        [WebGet(UriTemplate = "")]
        public string[] GetCollection() { return null; }

        [WebGet(UriTemplate = "{id}")]
        public string Get(string id) { return null; }

        /// <summary>
        /// WebInvoke without Method means POST, which the proxy test expects for Create.
        /// </summary>
        [WebInvoke(UriTemplate = "")]
        public string Create(string instance) { return null; }

        [WebInvoke(UriTemplate = "{id}", Method = "PUT")]
        public string Update(string id, string instance) { return null; }

        [WebInvoke(UriTemplate = "{id}", Method = "DELETE")]
        public void Delete(string id) { }

        /// <summary>
        /// Without a UriTemplate, the test expects the proxy to call Search with name and page as
        /// query values.
        /// </summary>
        [WebGet]
        public string[] Search(string name, int page) { return null; }
    }
}
