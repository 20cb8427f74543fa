using System;
using System.Xml.Serialization;
using System.Text;
using System.IO;

public class ObjectInfoBean
{
    public String objectId;
    public String objectPath;
    public int state;
    public Object item;

    public String SerializeToXml()
    {
        XmlSerializer x = new XmlSerializer(typeof(ObjectInfoBean));
        MemoryStream ms = new MemoryStream();
        x.Serialize(ms, this);
        ms.Close();
        return Encoding.UTF8.GetString(ms.ToArray());
    }


    public static ObjectInfoBean DeSerializeFromXml(String xml)
    {
        XmlSerializer x = new XmlSerializer(typeof(ObjectInfoBean));
        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xml));
        return (ObjectInfoBean)x.Deserialize(ms);
    }

    public ObjectInfoBean()
    {
        objectId = null;
        objectPath = null;
        state = 0;
    }
}
