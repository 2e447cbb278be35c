/*
 * Uploads locally recorded usage statistics to the web service, then deletes the statistics file
 * so the same batch is not sent twice. Nothing is sent when the file is missing or holds no
 * statistics. A WebException prints its HTTP status and body to the console, and other exceptions
 * are logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using EvneVan.PrecisionLaserTemplator.Model;
using EvneVan.PrecisionLaserTemplator.Presenter;

using Service = EvneVan.PrecisionLaserTemplator.ServiceReference1;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    using Web = EvneVan.Web.Contract.Entity;
    public class StatisticsUtility
    {
        public static void SendStatistics()
        {
            try
            {
                // Check to see if we should send any statistics
                if (!File.Exists(PresenterContext.UserStatisticsPath)) { return; }
                if (!PresenterContext.UserStatistics.HasStatistics) { return; }

                List<Web.UserStatistic> webStats = PresenterContext.UserStatistics.GetStatsForUpdate();

                // Starts as null so the finally block can tell whether a client was created before
                // calling Abort.
                Service.LaserTemplatorClient client = null;
                try
                {
                    client = LaserWebClient.CreateClient();
                    client.Open();

                    Service.UpdateStatisticsRequest request = new Service.UpdateStatisticsRequest();

                    List<Service.UserStatistic> serviceUserStatistics = new List<Service.UserStatistic>();

                    // Only Count and Tag are copied into the service type; an empty list still
                    // sends an empty array.
                    foreach (Web.UserStatistic webUserStatistic in webStats)
                    {
                        serviceUserStatistics.Add(new Service.UserStatistic()
                        {
                            Count = webUserStatistic.Count,
                            Tag = webUserStatistic.Tag
                        });
                    }
                    request.Statistics = serviceUserStatistics.ToArray();

                    client.UpdateStatistics(request);
                    client.Close();

                    // Runs only after UpdateStatistics and Close return, so a failed upload leaves
                    // the file in place for the next call.
                    File.Delete(PresenterContext.UserStatisticsPath);
                }
                catch (WebException exc)
                {
                    using (WebResponse response = exc.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        Console.WriteLine("Error code: {0}", httpResponse.StatusCode);
                        using (Stream data = response.GetResponseStream())
                        {
                            string text = new StreamReader(data).ReadToEnd();
                            Console.WriteLine(text);
                        }
                    }
                }
                finally
                {
                    // A failed call leaves the channel open; Abort releases it, and does nothing
                    // after Close.
                    if (client != null) client.Abort();
                }
            }
            catch (Exception e)
            {
                // Any exception not caught inside ends here and is logged, including one thrown
                // while a WebException is being reported.
                UserMessage.SaveExceptionToLog(e);
            }
        }
    }
}
