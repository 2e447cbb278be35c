/*
 * Maps a port string to a name the system lists: TransformPort reduces a string to "COM" plus its
 * digits, and GetRealPortString compares the input with each system port name, first as is and
 * then after that reduction.
 */
using System.IO.Ports;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public class SerialPortUtility
    {
        public static string TransformPort(string availablePort)
        {
            if (string.IsNullOrEmpty(availablePort))
            {
                return null;
            }
            else
            {
                string transformPort = "COM";
                // Keeps every digit in order and drops everything else, so "ttyUSB12" gives
                // "COM12".
                foreach (char c in availablePort)
                {
                    int num;
                    if (int.TryParse(c.ToString(), out num))
                    {
                        transformPort += num.ToString();
                    }
                }
                // No digit was found, so this returns null, the same as for empty input.
                if (transformPort == "COM")
                {
                    return null;
                }
                else
                    return transformPort;
            }
        }

        public static string GetRealPortString(string availablePort)
        {
            foreach (string port in SerialPort.GetPortNames())
            {
                if (availablePort == port)
                {
                    return port;
                }
            }
            // Runs only when no exact match was found; the first system name whose digits reduce
            // to the input wins, and input matching nothing comes back unchanged.
            foreach (string port in SerialPort.GetPortNames())
            {
                if (availablePort == TransformPort(port))
                {
                    return port;
                }
            }

            return availablePort;
        }
    }
}
