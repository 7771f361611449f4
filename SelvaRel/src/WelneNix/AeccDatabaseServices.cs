/*
 * Converts COGO-point ObjectIDs to and from decimal strings, the id form AeccPoint uses.
 */
using System;
using WelneNix;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;
using SelvaRel;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

namespace WelneNix
{
    public class AeccDatabaseServices
    {
        public static string ObjectIdToHandle(Int32 id)
        {
            try
            {
               // Decimal formatting makes this string differ from the hexadecimal handles
               // DatabaseServices produces.
               string handle = id.ToString();
               return handle;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static Int32 HandleToObjectId(string handle)
        {
            try
            {
                // Parses base 10; text such as "1A3" or a number beyond Int32 is caught and
                // returns 0, which GetPoint then hands to ObjectIdToObject.
                Int32 lhandle = Convert.ToInt32(handle, 10);
                return lhandle;
            }
            catch
            {
                return 0;
            }
        }

        private string CreateOrReturnLayer(string layerName)
        {
            return string.Empty;
        }
    }
}
