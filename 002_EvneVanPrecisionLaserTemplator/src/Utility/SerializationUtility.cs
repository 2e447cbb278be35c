/*
 * Turns objects into XML strings and back with XmlSerializer. GetSerilizedXML writes without an
 * XML declaration, and Deserialize reads with DTD processing prohibited and no resolver, so a
 * document carrying a DOCTYPE is rejected.
 */
using System.IO;
using System.Xml;
using System.Text;
using System.Xml.Serialization;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public static class SerializationUtility
    {
        /// <summary>
        /// Returns the Xml Serialization of an object.
        /// </summary>
        /// <param name="objectToSerialize">Object to serialize to XML</param>
        /// <returns>XML representation as a string</returns>
        public static string GetSerilizedXML(object objectToSerialize)
        {
            StringBuilder xmlBuilder = new StringBuilder();
            // The writer must be disposed before ToString so that its buffered output reaches the
            // builder, which is why the return comes after the using block.
            using (XmlWriter xmlWriter = XmlWriter.Create(xmlBuilder, new XmlWriterSettings() { OmitXmlDeclaration = true }))
            {
                // Uses the runtime type, so a derived object is written with its own members; a
                // null argument throws here.
                XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
                serializer.Serialize(xmlWriter, objectToSerialize);
            }
            return xmlBuilder.ToString();
        }

        public static T Deserialize<T>(string xml)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            XmlReaderSettings readerSettings = new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml), readerSettings))
            {
                return (T)mySerializer.Deserialize(xmlReader);
            }
        }
    }
}
