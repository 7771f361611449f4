/*
 * Forwards three session settings (distance units, angle units and global text size) to a COM
 * object that AutoCAD creates from the ProgID. Each method gets the AutoCAD application through
 * Services.GetOrCreateAcadInstance with creation allowed and asks it for the object with
 * GetInterfaceObject. It then casts the object to SelvaRel.ISelvatroToCivil3DSettings and calls
 * the member of the same name with the same arguments. Nothing is kept between calls, so every
 * call asks for the object again. Failures are caught and written to Trace, so callers never get
 * an exception and have no result to check.
 */
using System;
using System.Diagnostics;
using WelneNix;
using Autodesk.AutoCAD.Interop;


namespace PellaNex
{
    public static class CSelvatroCivil3DSettingsWrapper
    {
        /// <summary>
        /// GetInterfaceObject creates the COM class registered under this name inside AutoCAD, and
        /// all three methods use it. If AutoCAD can't create it, the exception is handled by the
        /// method's catch block and the setting is not applied.
        /// </summary>
        private const string ProgID = "SelvaRel.CSelvatroToCivil3DSettingsImpl";

        public static void Settings_SetDistanceUnits(int hSession, int units)
        {
            try
            {
                AcadApplication acadApp = Services.GetOrCreateAcadInstance(bCreate: true);
                // When no application or no object comes back, the method returns quietly: it
                // makes no call and writes no trace line.
                if (acadApp != null)
                {
                    // Get the custom object
                    object obj = acadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        // If the object doesn't implement this interface, the cast throws
                        // InvalidCastException, which the catch below turns into a trace line.
                        SelvaRel.ISelvatroToCivil3DSettings settings = (SelvaRel.ISelvatroToCivil3DSettings)obj;
                        settings.Settings_SetDistanceUnits(hSession, units);
                    }
                }
            }
            catch (Exception excep)
            {
                // The message names the method, so trace output shows which of the three settings
                // failed, followed by the exception text.
                string strMessage =
                    "Settings_SetDistanceUnits failed: " + excep.Message;
                Trace.WriteLine(strMessage);
            }
        }

        public static void Settings_SetAngleUnits(int hSession, int units)
        {
            try
            {
                AcadApplication acadApp = Services.GetOrCreateAcadInstance(bCreate: true);
                if (acadApp != null)
                {
                    // Get the custom object
                    object obj = acadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        SelvaRel.ISelvatroToCivil3DSettings settings = (SelvaRel.ISelvatroToCivil3DSettings)obj;
                        settings.Settings_SetAngleUnits(hSession, units);
                    }
                }
            }
            catch (Exception excep)
            {
                string strMessage =
                    "Settings_SetAngleUnits failed: " + excep.Message;
                Trace.WriteLine(strMessage);
            }
        }

        public static void GlobalSettings_SetTextSize(int hSession, double text_size)
        {
            try
            {
                AcadApplication acadApp = Services.GetOrCreateAcadInstance(bCreate: true);
                if (acadApp != null)
                {
                    // Get the custom object
                    object obj = acadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        SelvaRel.ISelvatroToCivil3DSettings settings = (SelvaRel.ISelvatroToCivil3DSettings)obj;
                        settings.GlobalSettings_SetTextSize(hSession, text_size);
                    }
                }
            }
            catch (Exception excep)
            {
                string strMessage =
                    "GlobalSettings_SetTextSize failed: " + excep.Message;
                Trace.WriteLine(strMessage);
            }
        }

    }
}
