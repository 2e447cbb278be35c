/*
 * Builds a client for the laser templator service from a fixed HTTP address and an in-code
 * binding, not from endpoint settings in the application configuration.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using EvneVan.PrecisionLaserTemplator.ServiceReference1;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    public static class LaserWebClient
    {
        private static String SERVICE_URL = "http://templatorservice.example/LaserTemplator.svc";

        public static LaserTemplatorClient CreateClient()
        {
            // Each call returns a new client that the caller must close; security mode None sends
            // messages over plain HTTP without transport or message security.
            return new LaserTemplatorClient(new BasicHttpBinding(BasicHttpSecurityMode.None), new EndpointAddress(SERVICE_URL));
        }
    }
}
