// Hace lo que el cliente Delphi hace por COM: Cliente.exe host puerto usuario clave [fila]
using System;

using KPnMapenBD;
using Midas;

namespace Cliente
{
    //*****************************************************************************************
    public static class Program
    {
        public static int Main(string[] args)
        {
            // One KPnMapen object is reached through both interfaces, so the login made through
            // kactus and the MIDAS calls made through midas act on the same instance.
            KPnMapen servidor = new KPnMapen();
            IKPnMapen kactus = servidor;
            IAppServer midas = servidor;
            kactus.Set_Appserver(args[0], args[1]);

            object datos, owner = null, parametros = DBNull.Value;
            string error;
            // A result of 1 means the login failed, so its message is printed and the process
            // exits with code 1 before any data call.
            if (kactus.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }
            int errores, filas;
            if (args.Length > 4)
            {
                // The optional fifth argument is sent as the delta of EMPLEADOS before the rows
                // are read.
                midas.AS_ApplyUpdates("EMPLEADOS", args[4], 0, out errores, ref owner);
            }
            // A Count of -1 asks for every record.
            Console.WriteLine(midas.AS_GetRecords("EMPLEADOS", -1, out filas, 0, "", ref parametros, ref owner));
            Console.WriteLine(kactus.BuscarFechaServidor());
            servidor.Dispose();
            return 0;
        }
    } // Class
} // Namespace
