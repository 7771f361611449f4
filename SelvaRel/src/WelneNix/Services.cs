/*
 * Finds the running AutoCAD through its COM ProgID, optionally starting one, and gets the Civil 3D
 * application object from it. Each step traces its exception and returns null instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.EnterpriseServices;
using Autodesk.AutoCAD.Interop;
using Autodesk.AECC.Interop.UiLand;

namespace WelneNix
{
    public class Services
    {
        public static AcadApplication GetOrCreateAcadInstance(bool bCreate)
        {
            AcadApplication objAcadApplication = null;

            try
            {
                // GetActiveObject finds only an instance registered in the running object table
                // under the ProgID below.
                objAcadApplication = (AcadApplication)Marshal.GetActiveObject(GetAcadApplicationString());
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);

                // With bCreate false, or if starting a new instance also fails, the method returns
                // null.
                if (bCreate == true)
                {
                    try
                    {
                        objAcadApplication = new AcadApplicationClass();
                    }
                    catch (System.Exception exc2)
                    {
                        AlnoTro.Utility.TraceExceptionMessage(exc2);
                    }
                }
            }

            return objAcadApplication;
        }

        public static AeccApplication GetAeccApplication(AcadApplication oAcadApplication)
        {
            AeccApplication oAeccApplication = null;

            try
            {
                // A null oAcadApplication raises an exception here that is caught and traced, so
                // the result is null too.
                oAeccApplication = (AeccApplication)oAcadApplication.GetInterfaceObject(GetAeccApplicationString());
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return oAeccApplication;
        }

        public static string GetAeccApplicationString()
        {
            return "AeccXUiLand.AeccApplication.6.0";
        }

        public static string GetAcadApplicationString()
        {
            return "AutoCAD.Application.17.2";
        }
    }
}
