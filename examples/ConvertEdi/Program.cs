/*
 * Runs one EDIFACT file through a round trip and prints each stage. It parses the file, read as
 * ISO-8859-1, into an AstEdifact and prints its XML11 form. It then converts it to an Emessage
 * with pooled transformation and validation resources and converts that Emessage back to EDIFACT.
 * One PosErrors collects problems by ref from every step. The exit code is 2 for wrong usage, 1
 * for a failed parse or any error, and 0 otherwise.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using dk.dalvilix.Job;
using dk.dalvilix.xml.Transformation;
using dk.dalvilix.Xml.Schema;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.Error;

namespace ConvertEdi
{
    /// <summary>
    /// Example of the converter library: reads an EDIFACT file (ISO-8859-1), prints its XML11 and its Emessage,
    /// converts the Emessage back to EDIFACT and prints that. Errors go to stderr with their line and position.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Brug: mono ConvertEdi.exe <fil.edi>");
                return 2;
            }
            // UTF-8 without a byte order mark, so the output starts with the text itself.
            Console.OutputEncoding = new UTF8Encoding(false);
            PosErrors errors = null;
            AstEdifact edifact;
            using (TextReader r = new StreamReader(args[0], Encoding.GetEncoding("ISO-8859-1")))
            {
                edifact = AstEdifact.Parse(r, ref errors);
            }
            if (edifact != null)
            {
                Console.WriteLine("--- XML11");
                Console.WriteLine(edifact.ToXml11());
                // Both pooled resources are returned when the using blocks end, after both
                // conversions have used them.
                using (PooledResource<IXmlTransformations, ThreadSafeBool> transformations = ResourceXmlTransformationsPool.Instance.Get())
                using (PooledResource<IXmlValidations, ThreadSafeBool> validations = ResourceXmlValidationsPool.Instance.Get())
                {
                    XDocument emessage = edifact.ToEMessage(ref errors, transformations.Resource, null, validations.Resource);
                    if (emessage != null)
                    {
                        Console.WriteLine("--- Emessage");
                        Console.WriteLine(emessage);
                        Console.WriteLine("--- EDIFACT fra Emessage");
                        Console.Write(AstEdifact.FromEmessage(emessage.CreateReader(), ref errors, transformations.Resource, null, validations.Resource));
                    }
                }
            }
            // Errors from any stage fail the run, even after output was printed; errors may still
            // be null here, hence the null-conditional.
            if (edifact == null || errors?.Count > 0)
            {
                Console.Error.WriteLine("--- Fejl i " + args[0]);
                // Since + binds tighter than ??, the newline is added only to the fallback text
                // used when errors is null.
                Console.Error.Write(errors?.ToString() ?? "Filen kunne ikke læses" + Environment.NewLine);
                return 1;
            }
            return 0;
        }
    }
}
