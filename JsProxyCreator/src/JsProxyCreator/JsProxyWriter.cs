using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace RestCake.JsProxyCreator
{
    // writes the javascript proxy classes; plain javascript that needs no library
    internal class JsProxyWriter
    {
        private readonly TextWriter tw;

        public JsProxyWriter(TextWriter tw)
        {
            this.tw = tw;
        }

        // the base of every proxy: keeps the url where the service is hosted and sends one request,
        // then passes the parsed JSON reply to success, or to error where the status is not 2xx
        // or the reply is a RestError
        public void WriteJsProxyBase()
        {
            tw.WriteLine(
@"function JsProxyBase(baseUrl) {
    this.baseUrl = baseUrl.replace(/\/+$/, """");
}
JsProxyBase.prototype.send = function (method, path, body, success, error) {
    var xhr = new XMLHttpRequest();
    xhr.open(method, this.baseUrl + ""/"" + path, true);
    xhr.setRequestHeader(""Accept"", ""application/json"");
    if (body !== undefined)
        xhr.setRequestHeader(""Content-Type"", ""application/json"");
    xhr.onreadystatechange = function () {
        if (xhr.readyState != 4)
            return;
        var reply = null;
        try { reply = JSON.parse(xhr.responseText); } catch (e) { reply = xhr.responseText; }
        if (xhr.status >= 200 && xhr.status < 300 && !(reply && reply.IsRestError)) {
            if (success) success(reply);
        }
        else if (error) error(reply, xhr.status);
    };
    xhr.send(body === undefined ? null : JSON.stringify(body));
};");
        }

        // one class named after the service, with one function per operation: its parameters, then success and error
        public void WriteServiceProxy(ServiceClass sc)
        {
            string proxy = sc.Name + "Proxy";
            tw.WriteLine();
            tw.WriteLine("// " + sc.Namespace + "." + sc.Name);
            tw.WriteLine("function " + proxy + "(baseUrl) {");
            tw.WriteLine("    JsProxyBase.call(this, baseUrl);");
            tw.WriteLine("}");
            tw.WriteLine(proxy + ".prototype = new JsProxyBase(\"\");");

            foreach (ServiceMethod sm in sc.Methods)
            {
                List<string> args = new List<string>(sm.GetParamNames());
                List<string> inTemplate = new List<string>();

                // each {name} of the template is filled with the URI-encoded argument, matched without case as WCF does
                string path = "\"" + Regex.Replace(sm.UriTemplate.TrimStart('/'), @"\{(\w+)\}", m =>
                {
                    string arg = args.Find(a => string.Equals(a, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
                    inTemplate.Add(arg);
                    return "\" + encodeURIComponent(" + arg + ") + \"";
                }) + "\"";
                // the parameter the template does not name is sent as the JSON body
                string body = args.Find(a => !inTemplate.Contains(a)) ?? "undefined";

                args.Add("success");
                args.Add("error");
                tw.WriteLine(proxy + ".prototype." + sm.Name + " = function (" + string.Join(", ", args) + ") {");
                tw.WriteLine("    this.send(\"" + sm.HttpMethod + "\", " + path + ", " + body + ", success, error);");
                tw.WriteLine("};");
            }
        }
    }
}
