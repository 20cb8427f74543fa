/*
 * Service contract for the single pipe call, which carries one serialized ObjectInfoBean;
 * RemoteCaller implements it.
 */
using System;
using System.ServiceModel;

[ServiceContract]
public interface IRemoteCaller
{
    [OperationContract]
    void Upload(String objectInfoXml);
}
