/*
 * Declares the COM-visible contract that KPnMapen implements by relaying each call to the WCF
 * operation of the same name. Set_Appserver must be called first, because it creates the channel
 * that every other method uses.
 */
using System;
using System.Runtime.InteropServices;

namespace KPnMapenBD
{
    [Guid("0AB23815-11B9-49F5-A9FE-AA301070BE33")]
    [ComVisible(true)]
    public interface IKPnMapen
    {
        void Set_Appserver(string valueA, string valueB);        
        //*****************************************************************************************
        int ProgramLogin(
            object p_data_in,
            out object p_data_out,
            out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }//Interface
}
