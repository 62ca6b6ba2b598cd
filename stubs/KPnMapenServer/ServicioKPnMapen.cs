// Stand-in for the application server's IKPnMapenWCF service, the rest of the ERP: plain answers
// computed from what each call is given, rows kept in memory while the server runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;

using KPnMapenBD.ServiceReference;

namespace KPnMapenServer
{
    //*****************************************************************************************
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServicioKPnMapen : IKPnMapenWCF
    {
        // Filas y parámetros por "empresa/proveedor", compartidos por todas las sesiones
        private static readonly SortedDictionary<string, List<string>> filas = new SortedDictionary<string, List<string>>();
        private static readonly Dictionary<string, object[]> parametros = new Dictionary<string, object[]>();
        private string usuario;
        private string empresa = "";

        //*****************************************************************************************
        public static ServiceHost Abrir(int puerto)
        {
            ServiceHost host = new ServiceHost(typeof(ServicioKPnMapen));
            host.AddServiceEndpoint(typeof(IKPnMapenWCF), new NetTcpBinding(SecurityMode.Transport), "net.tcp://localhost:" + puerto + "/KPnMapenWCF");
            host.Open();
            return host;
        }

        //*****************************************************************************************
        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8523;
            Abrir(puerto);
            Console.WriteLine("Servidor KPnMapenWCF escuchando en net.tcp://localhost:" + puerto + "/KPnMapenWCF");
            Thread.Sleep(Timeout.Infinite);
        }

        //*****************************************************************************************
        // Clave del proveedor en la empresa de la sesión; falla si la sesión no ha iniciado
        private string Clave(string ProviderName)
        {
            if (usuario == null) throw new FaultException("La sesión no ha sido iniciada");
            return empresa + "/" + ProviderName;
        }

        //*****************************************************************************************
        private List<string> Filas(string ProviderName)
        {
            List<string> proveedor;
            return filas.TryGetValue(Clave(ProviderName), out proveedor) ? proveedor : new List<string>();
        }

        //*****************************************************************************************
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[0];
            pStError = "";
            if (pDataIN == null || pDataIN.Length < 2 || string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string))
            {
                pStError = "Usuario o contraseña vacíos";
                return 1;
            }
            usuario = (string)pDataIN[0];
            pDataOUT = new object[] { usuario };
            return 0;
        }

        //*****************************************************************************************
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            lock (filas)
            {
                List<string> proveedor = Filas(ProviderName);
                ErrorCount = string.IsNullOrEmpty(Delta as string) ? 1 : 0;
                if (ErrorCount == 1) return "El Delta no es un texto con datos";
                proveedor.Add((string)Delta);
                filas[Clave(ProviderName)] = proveedor;
                return null;
            }
        }

        //*****************************************************************************************
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            lock (filas)
            {
                List<string> proveedor = Filas(ProviderName);
                parametros[Clave(ProviderName)] = Params;
                RecsOut = Count < 0 ? proveedor.Count : Math.Min(Count, proveedor.Count);
                return string.Join("\n", proveedor.Take(RecsOut));
            }
        }

        //*****************************************************************************************
        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Clave(ProviderName);
            return string.Join("\n", Data);
        }

        //*****************************************************************************************
        public object AS_GetProviderNames()
        {
            lock (filas)
            {
                string prefijo = Clave("");
                return string.Join("\n", filas.Keys.Where(k => k.StartsWith(prefijo)).Select(k => k.Substring(prefijo.Length)));
            }
        }

        //*****************************************************************************************
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            lock (filas)
            {
                object[] valores;
                return parametros.TryGetValue(Clave(ProviderName), out valores) ? string.Join("\n", valores) : "";
            }
        }

        //*****************************************************************************************
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            lock (filas)
            {
                List<string> proveedor = Filas(ProviderName);
                int fila = Convert.ToInt32(Row);
                if (fila < 0 || fila >= proveedor.Count) throw new FaultException("La fila " + fila + " no existe en " + ProviderName);
                return proveedor[fila];
            }
        }

        //*****************************************************************************************
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            lock (filas)
            {
                List<string> proveedor = Filas(ProviderName);
                if (CommandText != "DELETE") throw new FaultException("Comando no soportado: " + CommandText);
                string borrar = Convert.ToString(Params);
                proveedor.RemoveAll(f => f == borrar);
            }
        }

        //*****************************************************************************************
        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Clave("");
            pDataOUT = pDataIN;
            return 0;
        }

        //*****************************************************************************************
        public DateTime BuscarFechaServidor()
        {
            Clave("");
            return DateTime.Now;
        }

        //*****************************************************************************************
        public void ActualizarSalidas(string pStCodProg)
        {
            Clave("");
            Console.WriteLine("Salida del usuario " + usuario + " del programa " + pStCodProg);
        }

        //*****************************************************************************************
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Clave("");
            pDataOUT = pArrPrograma.Select(p => (object)Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p + ".exe")).ToArray();
        }

        //*****************************************************************************************
        public int GenerarRMT(object[] pDataIN)
        {
            Clave("");
            return pDataIN.Length;
        }

        //*****************************************************************************************
        public void AsignaEmpresa(object[] pDataIN)
        {
            Clave("");
            empresa = Convert.ToString(pDataIN[0]);
        }

        //*****************************************************************************************
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Clave("");
            pDataOUT = new object[0];
            pStError = "";
            string sentencia = Convert.ToString(pDataIN[0]);
            if (sentencia == "")
            {
                pStError = "La sentencia SQL está vacía";
                return 1;
            }
            pDataOUT = new object[] { sentencia, empresa };
            return 0;
        }
    } // Class
} // Namespace
