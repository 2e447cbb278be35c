/*
 * Sends a short ASCII command over a stream and reads back one CRLF-terminated reply. Create
 * chooses the timeouts and reply buffer size for each command string. SendCommand applies those
 * timeouts, writes the command with CRLF appended and passes the stream to ReadStream. ReadStream
 * fills the fixed buffer until a CRLF appears or the time limit passes.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace EvneVan.PrecisionLaserTemplator.Devices
{
    public class SocketCommandWriter
    {
        /// <summary>
        /// The four N0xN commands and "g" get a 64-byte reply buffer, and every other command gets
        /// 8 bytes. Only "b" has the shorter 750 ms read timeout.
        /// </summary>
        public static SocketCommandWriter Create(string command)
        {
            switch (command)
            {
                case "N00N":
                case "N01N":
                case "N02N":
                case "N03N":
                    return new SocketCommandWriter(2000, 2000, "?", 64);

                case "g":
                    return new SocketCommandWriter(2000, 2000, null, 64);

                case "o":
                    return new SocketCommandWriter(2000, 2000, "?", 8);

                case "b":
                    return new SocketCommandWriter(750, 2000, "?", 8);

                default:
                    return new SocketCommandWriter(2000, 2000, "?", 8);
            }
        }

        /// <summary>
        /// Returns null when no stream is given. Otherwise it returns the trimmed reply, or logs
        /// any failure and rethrows it.
        /// </summary>
        public string SendCommand(string command, Stream stream)
        {
            if (stream == null)
                return null;

            string result = null;

            try
            {
                stream.ReadTimeout = ReadTimeout;
                stream.WriteTimeout = WriteTimeout;

                command += "\r\n";
                stream.Write(Encoding.ASCII.GetBytes(command), 0, Encoding.ASCII.GetBytes(command).Length);
                stream.Flush();

                // For "b", a read failure or timeout is swallowed and the reply becomes "?", while
                // other commands let the exception propagate. Trim removes the CRLF appended
                // above.
                if (command.Trim() == "b")
                {
                    try
                    {
                        result = ReadStream(stream, BufferSize, ReadTimeout);
                    }
                    catch (Exception e)
                    {
                        Console.Out.WriteLine("SocketCommandWriter SendCommand 'b' exc = {0}", e);

                        result = "?";
                    }
                }
                else
                {
                    result = ReadStream(stream, BufferSize, ReadTimeout);
                }


                Console.Out.WriteLine("output = {0}", result);
                return result.Trim();
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("SocketCommandWriter SendCommand exc = {0}", e);
                throw e;
            }
        }

        protected SocketCommandWriter(int readTimeout, int writeTimeout, string returnValueOnError, int bufferSize)
        {
            ReadTimeout = readTimeout;
            WriteTimeout = writeTimeout;
            ReturnValueOnError = returnValueOnError;
            BufferSize = bufferSize;
        }

        public int BufferSize { get; set; }

        public int WaitTime { get; set; }

        public virtual string ReturnValueOnError { get; set; }
        public virtual int ReadTimeout { get; set; }
        public virtual int WriteTimeout { get; set; }

        public static string ReadStream(Stream stream, int bufferSize, int timeout)
        {
            byte[] output = new byte[bufferSize];

            int curPos = 0;
            int remains = bufferSize;

            string chr = "";

            Stopwatch sw = new Stopwatch();
            Console.WriteLine("In ReadStream");
            sw.Start();
            // The loop ends only when CRLF appears anywhere in the decoded buffer, which is
            // decoded in full again after each Read.
            while (!chr.Contains("\r\n"))
            {
                // Example: with a timeout of 2000, the exception is thrown once more than 2500 ms
                // have elapsed, checked before each Read.
                if (sw.ElapsedMilliseconds > (timeout + 500))
                {
                    Console.WriteLine("In ReadStream Breakout");
                    throw new Exception("Readstream infinite loop breakout");
                }
                int read = stream.Read(output, curPos, remains);
                remains -= read;
                curPos += read;


                chr = Encoding.ASCII.GetString(output);
            }

            // Buffer bytes that were never filled stay zero and decode as '\0', so they are
            // trimmed off here.
            return chr.TrimEnd('\0');
        }

    }
}
