/*
 * Builds a WCF channel for contract T over net.tcp with transport security, addressed by the
 * contract's type name.
 */
using System.ServiceModel;

namespace KactusDiscovery
{
    //*****************************************************************************************
    // Abre el canal WCF del contrato T hacia el servidor de aplicaciones servidor : puerto
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        //*****************************************************************************************
        public ServiceWrapper(string servidor, string puerto)
        {
            string servicio = typeof(T).Name.StartsWith("I") ? typeof(T).Name.Substring(1) : typeof(T).Name;
            EndpointAddress direccion = new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/" + servicio);
            ChannelFactory<T> fabrica = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), direccion);
            Channel = fabrica.CreateChannel();
        }
    } // Class
} // Namespace
