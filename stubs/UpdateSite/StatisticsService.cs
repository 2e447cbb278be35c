// Stand-in for the statistics web service http://templatorservice.example/LaserTemplator.svc, which can't be had here.
// It joins the update site stand-in as one more host: it answers the SOAP 1.1 UpdateStatistics call (BasicHttpBinding)
// and records each tag and count that it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace StubUpdateSite
{
	public class StatisticsService
	{
		public const string ServiceHost = "templatorservice.example";
		private const string Tempuri = "http://tempuri.org/";
		private const string Contract = "http://schemas.datacontract.org/2004/07/EvneVan.Web.Contract.Entity";

		public StatisticsService(UpdateSiteServer server)
		{
			server.Hosts[ServiceHost] = Answer;
		}

		// Each tag and count received, in the order they came.
		public List<KeyValuePair<string, int>> Received { get; } = new List<KeyValuePair<string, int>>();

		private SiteResponse Answer(SiteRequest request)
		{
			string action;
			if (request.Method != "POST" || request.Url.AbsolutePath != "/LaserTemplator.svc" || !request.Headers.TryGetValue("SOAPAction", out action)
				|| action.Trim('"') != Tempuri + "ILaserTemplator/UpdateStatistics")
			{
				return null;
			}
			XmlDocument envelope = new XmlDocument();
			envelope.Load(new MemoryStream(request.Body));
			foreach (XmlElement statistic in envelope.GetElementsByTagName("UserStatistic", Contract))
			{
				string tag = statistic["Tag", Contract].InnerText;
				int count = int.Parse(statistic["Count", Contract].InnerText);
				lock (Received)
				{
					Received.Add(new KeyValuePair<string, int>(tag, count));
				}
				Console.WriteLine("UpdateStatistics {0}={1}", tag, count);
			}
			return new SiteResponse
			{
				ContentType = "text/xml; charset=utf-8",
				Body = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
					+ "<UpdateStatisticsResponse xmlns=\"" + Tempuri + "\"/></s:Body></s:Envelope>")
			};
		}
	}
}
