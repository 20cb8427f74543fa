/*
 * Receives pipe calls carrying serialized ObjectInfoBean XML and uploads the named local file into
 * an object that already exists on the server.
 */
using System;

namespace FilingAssistant
{
    public class RemoteCaller : IRemoteCaller
    {
        public void Upload(String objectInfoXml)
        {
            ObjectInfoBean bean = ObjectInfoBean.DeSerializeFromXml(objectInfoXml);
            // long.Parse throws on a non-numeric id; no object is created here, and the content
            // goes to the given id.
            Uploader.current.Upload(long.Parse(bean.objectId), bean.objectPath);
        }
    }
}
