/*
 * Turns an object into indented UTF-8 XML text by running XmlSerializer into an in-memory writer,
 * and can drop the XML declaration and the default xsi/xsd namespace declarations.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TELVOVIO.Util
{
    /// <summary>
    /// Serialização XML (System.Xml.Serialization).
    /// </summary>
    public static class XmlUtil
    {
        #region Metodos

        /// <summary>
        /// XML do objeto, em UTF-8 e indentado; sem a declaração &lt;?xml ...?&gt; quando
        /// pOmitirDeclaracao e sem os atributos xmlns:xsi/xmlns:xsd quando pOmitirNamespaces.
        /// </summary>
        public static string Serializar<T>(T pObjeto, bool pOmitirDeclaracao, bool pOmitirNamespaces)
        {
            XmlSerializer objSerializer = new XmlSerializer(typeof(T));
            XmlWriterSettings objSettings = new XmlWriterSettings();
            objSettings.OmitXmlDeclaration = pOmitirDeclaracao;
            objSettings.Indent = true;
            // No byte order mark is written, so the decoded string does not start with U+FEFF.
            objSettings.Encoding = new UTF8Encoding(false);

            XmlSerializerNamespaces objNamespaces = null;
            if (pOmitirNamespaces)
            {
                objNamespaces = new XmlSerializerNamespaces();
                // One empty prefix/namespace pair replaces the xmlns:xsi and xmlns:xsd
                // declarations XmlSerializer adds by default.
                objNamespaces.Add(string.Empty, string.Empty);
            }

            using (MemoryStream msXml = new MemoryStream())
            {
                // The writer is disposed, and so flushed, before the stream is read; reading
                // inside this block could miss buffered output.
                using (XmlWriter objWriter = XmlWriter.Create(msXml, objSettings))
                {
                    if (objNamespaces != null)
                    {
                        objSerializer.Serialize(objWriter, pObjeto, objNamespaces);
                    }
                    else
                    {
                        objSerializer.Serialize(objWriter, pObjeto);
                    }
                }
                // ToArray copies every written byte whatever the stream position.
                return Encoding.UTF8.GetString(msXml.ToArray());
            }
        }

        #endregion
    }
}
