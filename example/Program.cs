using System;

namespace Example
{
    /// <summary>
    /// Does the survey software's part: writes a layer, two COGO points and a polyline into the
    /// drawing through the COM entry class, and prints each handle it gets back.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            PellaNex.ISelvatroToCivil3DAPI api = new PellaNex.CSelvatroToCivil3DAPIImpl();
            if (!api.Application_Initialize(true))
            {
                Console.WriteLine("The CAD host could not be started.");
                return 1;
            }

            int hSession = api.Session_Open();
            api.Session_OpenDocumentLock(hSession);
            api.Session_OpenTransaction(hSession);

            Console.WriteLine("layer:      " + api.Layer_Create(hSession, "SURVEY"));
            Console.WriteLine("COGO point: " + api.AeccPoint_Create(hSession, "1000", "SURVEY", 5000.0, 2000.0, 10.0));
            Console.WriteLine("COGO point: " + api.AeccPoint_Create(hSession, "1001", "SURVEY", 5010.0, 2020.0, 11.5));
            string hLine = api.Polyline_Create(hSession, "boundary", "SURVEY", false);
            api.Polyline_AddPoint(hSession, hLine, 5000.0, 2000.0, 10.0, 0.0);
            api.Polyline_AddPoint(hSession, hLine, 5010.0, 2020.0, 11.5, 0.0);
            Console.WriteLine("polyline:   " + hLine);

            api.Session_CloseTransaction(hSession);
            api.Session_CloseDocumentLock(hSession);
            api.Session_Close(hSession);
            return 0;
        }
    }
}
