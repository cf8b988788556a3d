/*
 * Runs JsProxyCreator.exe under mono on this assembly, checks the method list it prints, then runs
 * the written proxies under node against a fake XMLHttpRequest and compares every logged request
 * and callback. Further tests check the tool's messages for bad input and the exception chain
 * RestError records.
 */
using System;
using System.Diagnostics;
using System.IO;
using RestCake;
using Xunit;

namespace Tests
{
    public class JsProxyCreatorTests
    {
        // records each request sent, and answers it with the reply and status set last
        private const string XhrStandIn = @"
var reply = '{""Name"":""x""}', status = 200;
function XMLHttpRequest() { }
XMLHttpRequest.prototype.open = function (method, url) { this.sent = method + ' ' + url; };
XMLHttpRequest.prototype.setRequestHeader = function () { };
XMLHttpRequest.prototype.send = function (body) {
    console.log(this.sent + ' ' + body);
    this.readyState = 4; this.status = status; this.responseText = reply;
    this.onreadystatechange();
};
";

        /// <summary>
        /// Runs without the shell so output can be redirected, from the test's base directory so
        /// Tests.dll resolves; returns the exit code.
        /// </summary>
        private static int run(string file, string args, out string output)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            using (Process p = Process.Start(psi))
            {
                // Reading everything before waiting keeps the child from blocking on a full pipe.
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void WritesProxiesThatCallTheService()
        {
            string outDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string output;
            Assert.Equal(0, run("mono", "JsProxyCreator.exe Tests.dll \"" + outDir + "\"", out output));
            Assert.Contains("Tests.ItemService\n\tGetCollection()\n\tGet(id)\n\tCreate(instance)\n\tUpdate(id, instance)\n\tDelete(id)\n\tSearch(name, page)\n", output);

            string script = Path.Combine(outDir, "check.js");
            File.WriteAllText(script, XhrStandIn + File.ReadAllText(Path.Combine(outDir, "Tests.proxies.js")) + @"
var svc = new ItemServiceProxy('http://localhost/items/');
function log(r) { console.log('success ' + JSON.stringify(r)); }
function fail(r, status) { console.log('error ' + status + ' ' + r.Message); }
svc.Update('a b/c', { Name: 'x' }, log, fail);
svc.Create('new', log, fail);
reply = '{""IsRestError"":true,""Message"":""bad id""}';
svc.Search('&', 2, log, fail);
status = 404;
svc.Delete('1', log, fail);
");
            Assert.Equal(0, run("node", "\"" + script + "\"", out output));
            // 'a b/c' becomes a%20b%2Fc, Create sends the JSON string "new", Search sends its
            // arguments as query values with a null body and fails at status 200 because the reply
            // has IsRestError, and Delete fails at 404 with that same reply's message.
            Assert.Equal(@"PUT http://localhost/items/a%20b%2Fc {""Name"":""x""}
success {""Name"":""x""}
POST http://localhost/items/ ""new""
success {""Name"":""x""}
GET http://localhost/items/Search?name=%26&page=2 null
error 200 bad id
DELETE http://localhost/items/1 null
error 404 bad id
", output.Replace("\r", ""));
        }

        [Theory]
        [InlineData("", "No arguments specified")]
        [InlineData("Missing.dll", "File 'Missing.dll' does not exist")]
        [InlineData("Tests.pdb", "The input file does not appear to be a valid .NET assembly")]
        public void BadInputEndsWithItsMessage(string args, string message)
        {
            string output;
            // Bad input must give a nonzero exit code as well as its message.
            Assert.NotEqual(0, run("mono", "JsProxyCreator.exe " + args, out output));
            Assert.Contains(message, output);
        }
    }

    public class RestErrorTests
    {
        [Fact]
        public void ErrorDetailsHoldTheExceptionChainOutermostFirst()
        {
            RestError error = new RestError("Saving failed", new InvalidOperationException("outer", new ArgumentException("inner")));
            Assert.True(error.IsRestError);
            Assert.Equal("Saving failed", error.Message);
            // (?s) lets .* cross lines, and \r?\n accepts either newline style.
            Assert.Matches(@"(?s)System\.InvalidOperationException\r?\nMessage: outer\r?\n.*Inner exception:.*System\.ArgumentException\r?\nMessage: inner", error.ErrorDetails);
        }
    }
}
