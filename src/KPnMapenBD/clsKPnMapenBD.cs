/*
 * Exposes a COM object that answers the MIDAS IAppServer calls and the IKPnMapen operations by
 * relaying each one to a WCF service through the channel held in com. Set_Appserver builds that
 * channel and remembers the server and port. ProgramLogin logs in and keeps its input so the
 * session can be replayed later. When a call fails with a CommunicationException or
 * TimeoutException, several methods call InicializaServer to rebuild the channel, log in again and
 * retry once, while others only report an inactivity message. Other failures are rethrown as a
 * COMException so COM clients receive an error HRESULT.
 */
using System;
using System.ServiceModel;

using Midas;

using System.Runtime.InteropServices;


using KPnMapenBD.ServiceReference;

using KactusDiscovery;

namespace KPnMapenBD
{
    //*****************************************************************************************
    [Guid("50F503D7-E8CB-425C-9301-014AFC59B09E")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KPnMapenBD.KPnMapen")]
    public class KPnMapen : IKPnMapen, IAppServer, IDisposable
    {
        /// <summary>
        /// Null until Set_Appserver runs, so a call made earlier fails with a
        /// NullReferenceException, which the general catch turns into a COMException.
        /// </summary>
        private IKPnMapenWCF com; // Usaremos nuestros súper métodos para la comunicación con el .Net WCF
        /// <summary>
        /// g_data_in keeps the last login input so InicializaServer can replay the login;
        /// g_data_out and g_Txterror only receive that replayed login's outputs.
        /// </summary>
        private object g_data_in, g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Stored by Set_Appserver so InicializaServer can reconnect to the same endpoint.
        /// </summary>
        private string g_servidor, g_puerto;
        /// <summary>
        /// Appended to the exception type name when a method reports a lost or timed-out session
        /// instead of retrying it.
        /// </summary>
        string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// COM activation needs this parameterless constructor; it opens no channel, so the client
        /// must call Set_Appserver, and normally ProgramLogin, before anything else.
        /// </summary>
        public KPnMapen()
        {
        }

        //*****************************************************************************************
        private void InicializaServer()
        {
            // Builds a fresh channel, since the one that just threw a communication error may be
            // faulted and unusable.
            Set_Appserver(g_servidor, g_puerto);
            // Replays the login with the input from the last ProgramLogin call. Only a result of 1
            // throws; ProgramLogin returns 0 when the channel itself fails, so that case falls
            // through and the caller's retry runs on the new channel.
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        //*****************************************************************************************
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // Catch order matters: FaultException derives from CommunicationException, so it must
            // be caught first or a service-side fault would trigger a reconnect and a repeated
            // update.
            try
            {
                object retValue = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value so the COM caller receives a Null variant
                // rather than an empty one.
                return retValue == null ? DBNull.Value : retValue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Reconnects and retries once; the retry sits outside any try, so a second failure
                // reaches the caller as the raw WCF exception, not a COMException.
                InicializaServer();
                object retValue = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return retValue == null ? DBNull.Value : retValue;
            }
            catch (TimeoutException ex)
            {
                // Here a timeout is handled like a lost connection, unlike most methods below,
                // which report MensajeInactividad instead.
                InicializaServer();
                object retValue = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return retValue == null ? DBNull.Value : retValue;
            }
            catch (System.Exception ex)
            {
                // Prefixing the full type name tells the COM client which .NET exception occurred,
                // e.g. "System.InvalidCastException" followed directly by its message with no
                // separator.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        //*****************************************************************************************
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service receives an empty string instead of a null command text.
            if (CommandText == null) CommandText = "";

            // A DBNull parameter becomes "" and is then wrapped below, so the service gets { "" }
            // rather than a Null.
            if (Params is DBNull) Params = "";

            object[] new_Params;
            // The WCF contract takes object[]: an array is passed as is and any other value is
            // wrapped, e.g. Params = 5 gives new_Params = { 5 }.
            if (Params is object[])
            {
                new_Params = (object[])Params;
            }
            else
            {
                new_Params = new object[1];
                new_Params[0] = Params;
            }
            try
            {
                object retValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref new_Params, ref OwnerData);
                // Params is cleared after the call, so whatever the service returns in new_Params
                // is not handed back to the COM caller.
                Params = "";
                return retValue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // The same one-time reconnect and retry as in AS_ApplyUpdates, for both lost
                // connections and timeouts.
                InicializaServer();
                object retValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref new_Params, ref OwnerData);
                Params = "";
                return retValue;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                object retValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref new_Params, ref OwnerData);
                Params = "";
                return retValue;
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        //*****************************************************************************************
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] new_Data;
            // Any value other than DBNull must already be an object[]; this cast runs before the
            // try, so another type escapes as an InvalidCastException rather than a COMException.
            if (!(Data is DBNull))
            {
                new_Data = (object[])Data;
            }
            else
            {
                // A DBNull request becomes a one-element array holding an empty string.
                new_Data = new object[1];
                new_Data[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, new_Data);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // A lost connection is retried once after reconnecting, but a timeout is reported
                // as expired inactivity without a retry.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, new_Data);
            }
            catch (TimeoutException ex)
            {
                 throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        //*****************************************************************************************
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Same pattern as AS_DataRequest: reconnect and retry on a communication error,
                // inactivity message on a timeout.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        //*****************************************************************************************
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        //*****************************************************************************************
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                // Row and OwnerData go to the service unchanged, and OwnerData comes back by
                // reference.
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        //*****************************************************************************************
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // AS_Execute never reconnects: a communication error is reported with its own
                // message, and a timeout with MensajeInactividad.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #region  IKPnMapen
        //*****************************************************************************************
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call so a later InicializaServer can repeat this login, even
                // if this attempt fails.
                g_data_in = p_data_in;
                // The cast is inside the try, so a non-array input reaches the general catch and
                // becomes a COMException.
                object[] data_in = (object[])p_data_in;
                object[] data_out;
                int retValue = com.ProgramLogin(data_in, out data_out, out p_txtError);
                p_data_out = data_out;
                return retValue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication and timeout errors are returned rather than thrown: p_data_out
                // becomes a boxed 0 and the text goes to p_txtError, so the caller sees them only
                // through that text and the result.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0; // Error de comunicacion                
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0; // Error de comunicacion                
            }
            catch (System.Exception ex)
            {
                // Unlike the other methods, this message carries no exception type name.
                throw new COMException(ex.Message);
            }
        }
        //*****************************************************************************************
        public int Generic(object pDataIN, out object pDataOUT)
        {

            object[] DataIN;
            // A DBNull input is replaced by { "" }, as in AS_DataRequest, so a Null from COM does
            // not reach the service as a missing array.
            if (pDataIN is DBNull)
            {
                DataIN = new object[1];
                DataIN[0] = "";
            }
            else
            {
                // This cast is outside the try, so a value that is neither DBNull nor an array
                // escapes as an InvalidCastException.
                DataIN = (object[])pDataIN;
            }

            try
            {
                object[] out_data_out;
                int retValue = com.Generic(DataIN, out out_data_out);
                pDataOUT = out_data_out;
                return retValue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Generic does not reconnect; both a lost connection and a timeout are reported as
                // expired inactivity.
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        //*****************************************************************************************
        public DateTime BuscarFechaServidor()
        {
            try
            {
                // From here through AsignaEmpresa no error is retried, and each message separates
                // the type name from the text with two spaces.
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        //*****************************************************************************************
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        //*****************************************************************************************
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a non-array pArrPrograma surfaces as a
                // COMException naming InvalidCastException.
                object[] ArrPrograma = (object[])pArrPrograma;
                object[] out_pDataOUT;
                com.BuscarPathProgramaArreglo(ArrPrograma, pStParams, pStTipUsua, pStCodUsua, out out_pDataOUT);
                // The typed array is assigned to an object out parameter because COM sees object,
                // not object[].
                pDataOUT = out_pDataOUT;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        //*****************************************************************************************
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] DataIN = (object[])pDataIN;
                return com.GenerarRMT(DataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        //*****************************************************************************************
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] DataIN = (object[])pDataIN;
                com.AsignaEmpresa(DataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        //*****************************************************************************************
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                // EjecutarSQL is the only IKPnMapen method that reconnects and retries, for both
                // communication errors and timeouts.
                object[] DataIN = (object[])pDataIN;
                object[] out_pDataOUT;
                int retValue = com.EjecutarSQL(DataIN, out out_pDataOUT, out pStError);
                pDataOUT = out_pDataOUT;
                return retValue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                object[] out_pDataOUT;
                // The input is cast again because the DataIN from the try block is out of scope
                // here; the retry runs outside any try, so its failure propagates unwrapped.
                object[] DataIN = (object[])pDataIN;
                int retValue = com.EjecutarSQL(DataIN, out out_pDataOUT, out pStError);
                pDataOUT = out_pDataOUT;
                return retValue;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                object[] out_pDataOUT;
                object[] DataIN = (object[])pDataIN;
                int retValue = com.EjecutarSQL(DataIN, out out_pDataOUT, out pStError);
                pDataOUT = out_pDataOUT;
                return retValue;
            }
            catch (System.Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void Set_Appserver(string valueA, string valueB)
        {
            // Server and port are kept so InicializaServer can rebuild the channel to the same
            // endpoint; each call replaces com with a new channel from ServiceWrapper.
            g_servidor = valueA; g_puerto = valueB;
            com = new ServiceWrapper<IKPnMapenWCF>(valueA, valueB).Channel;

        }
        private void OnChannelFaulted(object sender, EventArgs e) {

        }
        #endregion

        public void Dispose()
        {
            // Only a channel created by Set_Appserver is shut down.
            if (com != null)
            {
                // A faulted WCF channel cannot be closed gracefully because Close would throw, so
                // it is aborted; otherwise Close ends the session that the contract requires.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }

    } // Class
} // Namespace
