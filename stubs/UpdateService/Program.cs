// Stands in for the update web service (contract WebUpdating.NewsUpdateSoap): answers needUpdatebyCredential over SOAP 1.1 on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace UpdateService
{
	/// <summary>
	/// Usage: UpdateService.exe newestRevision [port]. The port defaults to 8731; the service
	/// listens on http://127.0.0.1:port/NewsUpdate/ until it is stopped.
	/// </summary>
	static class Program
	{
		const string ServiceNamespace = "http://webservice.vendor.example/";
		const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

		static int Main(string[] args)
		{
			long newest;
			int port = 8731;
			if (args.Length < 1 || !long.TryParse(args[0], out newest) || (args.Length > 1 && !int.TryParse(args[1], out port)))
			{
				Console.Error.WriteLine("usage: UpdateService.exe newestRevision [port]");
				return 2;
			}
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/NewsUpdate/");
			listener.Start();
			Console.WriteLine("Update service on http://127.0.0.1:" + port + "/NewsUpdate/, newest revision " + newest);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(context, newest);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e.Message);
					context.Response.Abort();
				}
			}
		}

		/// <summary>
		/// Reads the caller's revision from the request body and writes the response envelope:
		/// true with a note when a newer revision exists, otherwise false with an empty note.
		/// </summary>
		static void Answer(HttpListenerContext context, long newest)
		{
			XNamespace ns = ServiceNamespace;
			XNamespace soap = SoapNamespace;
			XElement request;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				request = XElement.Parse(reader.ReadToEnd());
			XElement call = request.Element(soap + "Body")?.Element(ns + "needUpdatebyCredential");
			string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
			XElement body;
			if (call == null || action != ServiceNamespace + "needUpdatebyCredential")
			{
				context.Response.StatusCode = 500;
				body = new XElement(soap + "Fault",
					new XElement("faultcode", "s:Client"),
					new XElement("faultstring", "Unknown operation " + action));
			}
			else
			{
				long revision = (long)call.Element(ns + "revision");
				bool needUpdate = revision < newest;
				body = new XElement(ns + "needUpdatebyCredentialResponse",
					new XElement(ns + "needUpdatebyCredentialResult", needUpdate ? "true" : "false"),
					new XElement(ns + "messageOut", needUpdate ? "Revision " + newest + " available" : ""),
					new XElement(ns + "revisionNumberOut", newest));
				Console.WriteLine("revision " + revision + " -> " + (needUpdate ? "update to " + newest : "up to date"));
			}
			XElement envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", SoapNamespace), new XElement(soap + "Body", body));
			byte[] data = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = data.Length;
			context.Response.OutputStream.Write(data, 0, data.Length);
			context.Response.Close();
		}
	}
}
