using System;
using System.IO;
using RestCake.JsProxyCreator;
using System.Text;

namespace RestCake
{
    internal class Program
    {
        // entry point
        // execute the program with specified arguments
        private static void Main(string[] args)
        {
            // parse the values of the specified arguments
            Args jspa = new Args(args);

            // output something to delineate one execution from the previous (intended for VS console only)
            Console.WriteLine();

            // if the arguments are not valid, print good information and a helpful message and exit out
            if (!jspa.Valid)
            {
                Console.WriteLine("Invalid arguments");
                
                foreach (string s in jspa.FailReasons)
                    Console.WriteLine(s);
                
                Console.WriteLine();
                printUsage();

                Environment.Exit(-1);
            }

            // here be stuff to load the file
            ServiceAssemblyParser ssap = null;
            try
            {
                // Environment.Exit in exitWithError does not return, so every catch here ends the
                // process and ssap is non-null after this block.
                ssap = new ServiceAssemblyParser(jspa.AsmPath);
            }
            catch (FileNotFoundException)
            {
                exitWithError("Could not find file " + jspa.AsmPath);
            }
            catch (BadImageFormatException)
            {
                exitWithError("The input file does not appear to be a valid .NET assembly");
            }
            catch (FileLoadException)
            {
                exitWithError("There was an error loading the input file.  Is it a valid .NET assembly?");
            }
            catch (Exception ex)
            {
                // Catches load failures other than the three above; the whole inner-exception
                // chain is printed.
                exitWithError("An unknown error has occurred: " + getExceptionErrorMessage(ex));
            }

            // and the file format is valid, so let's parse it
            try
            {
                ssap.Parse();
            }
            catch (Exception ex)
            {
                exitWithError("An unknown error has occurred: " + getExceptionErrorMessage(ex));
            }

            // ok, here be the template writing
            string outputFile = Path.Combine(jspa.OutputFolder, ssap.AssemblyName + ".proxies.js");
            // CreateText overwrites any existing file, e.g. assembly name "Foo" with folder "."
            // gives ".\Foo.proxies.js".
            var tw = File.CreateText(outputFile);
            JsProxyWriter jpw = new JsProxyWriter(tw);

            // The shared base is written before any service proxy, so every proxy class follows it
            // in the file.
            jpw.WriteJsProxyBase();

            foreach (ServiceClass sc in ssap.Services)
                jpw.WriteServiceProxy(sc);

            // Closing flushes the buffered writer; the file is incomplete until this runs.
            tw.Close();

            // and let's understand what has happened to the console
            Console.WriteLine("ServiceContracts for which javascript proxy classes were created, and their OperationContracts");
            // This lists from ssap.Services after the file is closed, so the printed summary
            // matches what was written.
            foreach (ServiceClass sc in ssap.Services)
            {
                Console.WriteLine(sc.Namespace + "." + sc.Name);

                foreach (ServiceMethod omi in sc.Methods)
                    Console.WriteLine("\t" + omi.Name + "(" + string.Join(", ", omi.GetParamNames()) + ")");

                Console.WriteLine();
            }

            Console.WriteLine("Created " + outputFile);
            Console.WriteLine();
        }

        /// <summary>
        /// Prints the message and usage, then ends the process with exit code -1; callers never
        /// resume.
        /// </summary>
        private static void exitWithError(string errorMessage)
        {
            Console.WriteLine(errorMessage);
            Console.WriteLine();
            printUsage();
            Environment.Exit(-1);
        }

        /// <summary>
        /// Walks from the outer exception through each InnerException until null, giving one block
        /// per level, outermost first.
        /// </summary>
        private static string getExceptionErrorMessage(Exception ex)
        {
            Exception exIter = ex;
            StringBuilder sb = new StringBuilder();

            while (exIter != null)
            {
                sb.AppendLine("Exception type: " + exIter.GetType().Name)
                    .AppendLine("Message: " + exIter.Message)
                    .AppendLine("Stack trace: " + exIter.StackTrace)
                    .AppendLine();
                
                exIter = exIter.InnerException;
            }

            return sb.ToString();
        }

        // print helpful program usage
        private static void printUsage()
        {
            Console.WriteLine(
@"JsProxyCreator.exe
This program creates javascript proxy classes to call WCF REST services
based on the downloadable ""WCF REST Service Template 40(CS)"" template for VS2010.
For the template, see http://visualstudiogallery.msdn.microsoft.com/en-us/fbc7e5c1-a0d2-41bd-9d7b-e54c845394cd?SRC=VSIDE

Usage: JsProxyCreator.exe serviceAssembly.dll [outputFolder]

"
            );
        }
    }
}
