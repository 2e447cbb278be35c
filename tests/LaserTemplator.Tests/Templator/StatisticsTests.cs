/*
 * Tests the upload and counting of usage statistics. A StatisticsService stub is attached to a
 * stub update site, and every WebRequest is routed through that site's proxy. The constructor
 * makes the temp folder the application data path. SaveCounts writes a statistics file and clears
 * the in-memory copy, so the code under test reads the file. The tests check delivery and deletion
 * of the file, keeping it when the send fails, sending nothing when there is nothing to send, and
 * adding counts on load.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AdvancedUpdate;
using EvneVan.PrecisionLaserTemplator.Domain;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;
using StubUpdateSite;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    // The web service stand-in joins the update site stand-in, which runs reach as their HTTP proxy.
    public class StatisticsTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "stats-" + Guid.NewGuid().ToString("N"));
        private readonly IWebProxy _oldProxy = WebRequest.DefaultWebProxy;
        private readonly UpdateSiteServer _server;
        private readonly StatisticsService _service;

        public StatisticsTests()
        {
            FileUpdateCtrl.ApplicationDataPath = _root;
            Directory.CreateDirectory(_root);
            _server = new UpdateSiteServer(_root, 0);
            _service = new StatisticsService(_server);
            WebRequest.DefaultWebProxy = new WebProxy(_server.ProxyUrl);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _oldProxy;
            _server.Dispose();
            Directory.Delete(_root, true);
        }

        private static void SaveCounts(params string[] tags)
        {
            UserStatistics statistics = new UserStatistics();
            foreach (string tag in tags) statistics.Increment(tag);
            DomainFactory.Save(PresenterContext.UserStatisticsPath, statistics);
            // Nulling the cached copy makes the next read of PresenterContext.UserStatistics load
            // the file just saved.
            PresenterContext.UserStatistics = null;
        }

        [Fact]
        public void SendStatistics_DeliversEveryTagWithItsCountAndDeletesTheFile()
        {
            SaveCounts("DRAW_LINE", "DRAW_LINE", "MOVE & ROTATE");
            StatisticsUtility.SendStatistics();
            // The received pairs are sorted because the order of delivery is not checked. The "&"
            // and space in a tag arrive unchanged.
            Assert.Equal(new[] { "DRAW_LINE=2", "MOVE & ROTATE=1" }, _service.Received.Select(r => r.Key + "=" + r.Value).OrderBy(s => s));
            Assert.False(File.Exists(PresenterContext.UserStatisticsPath));
        }

        [Fact]
        public void SendStatistics_ServiceDown_KeepsTheFileAndLogsTheFailure()
        {
            SaveCounts("DRAW_LINE");
            // A port is bound and then released, so the proxy points at a loopback port where
            // nothing listens and the send fails.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
            closed.Stop();
            StatisticsUtility.SendStatistics();
            Assert.True(File.Exists(PresenterContext.UserStatisticsPath));
            Assert.Contains("Exception", File.ReadAllText(PresenterContext.ErrorLogPath));
        }

        [Fact]
        public void SendStatistics_SendsNothingWithoutFileOrCounts()
        {
            // Counts held only in memory, with no file, are not sent. A file with no counts is not
            // sent either, and it stays on disk.
            PresenterContext.UserStatistics = new UserStatistics();
            PresenterContext.UserStatistics.Increment("DRAW_LINE");
            StatisticsUtility.SendStatistics();
            SaveCounts();
            StatisticsUtility.SendStatistics();
            Assert.Empty(_service.Received);
            Assert.True(File.Exists(PresenterContext.UserStatisticsPath));
        }

        [Fact]
        public void UserStatistics_CountsTagsAndLoadingAddsCounts()
        {
            // The "=" inside a tag survives the save and load. CreateItem adds 3 to the loaded 2,
            // giving 5.
            SaveCounts("DRAW_LINE", "DRAW_LINE", "A=B");
            UserStatistics loaded = PresenterContext.UserStatistics;
            loaded.CreateItem("DRAW_LINE", 3);
            Assert.Equal((5, 1), (loaded.GetCount("DRAW_LINE"), loaded.GetCount("A=B")));
            // Clear zeroes the counts, but HasStatistics stays true.
            loaded.Clear();
            Assert.True(loaded.HasStatistics);
            Assert.Equal(0, loaded.GetCount("DRAW_LINE"));
        }
    }
}
