using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Turns an object into XML text and back with System.Xml.Serialization, so saved data can be kept
/// as a string.
/// </summary>
public static class Serializer {
    public static string ObjectToXML(object obj) {
        XmlSerializer serializer = new XmlSerializer(obj.GetType());
        using (StringWriter writer = new StringWriter()) {
            serializer.Serialize(writer, obj);
            return writer.ToString();
        }
    }

    public static object XMLToObject(string xml, Type type) {
        XmlSerializer serializer = new XmlSerializer(type);
        using (StringReader reader = new StringReader(xml)) {
            return serializer.Deserialize(reader);
        }
    }
}
