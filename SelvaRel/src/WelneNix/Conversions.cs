/*
 * Converts values between AutoCAD and Windows forms. It maps line weights to and from a small
 * pixel scale, makes a name block- or layer-safe, and unpacks a Win32 colour into a
 * System.Drawing.Color.
 */
using System;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace WelneNix
{
    public class Conversions
    {
        public enum IEObjectTypeWithName
        {
            OnBlock,
            OnLayer,
            OnNoFilter,
        }

        #region Linetypescaling
        public static int LineWeightToPixels(LineWeight lw)
        {
            // LineWeight values are hundredths of a millimetre, so LineWeight050 (50) falls in the
            // second band and gives 2 pixels; negative values skip every band and return 1.
            int val = (int)lw;

            if (val >= 0 && val <= 30)
            {
                return 1;
            }
            else if (val > 30 && val <= 60)
            {
                return 2;
            }
            else if (val > 60 && val <= 90)
            {
                return 3;
            }
            else if (val > 90 && val <= 106)
            {
                return 4;
            }
            else if (val > 106)
            {
                return 5;
            }

            return 1;
        }

        public static LineWeight LineWeightFromPixels(int pixels)
        {
            // Round trip: 2 gives LineWeight060, which maps back to 2, and 5 gives LineWeight140
            // (140), which maps back to 5; negative pixels map like 0 and 1.
            switch (pixels)
            {
                case 0:
                case 1:
                    return LineWeight.LineWeight030;
                case 2:
                    return LineWeight.LineWeight060;
                case 3:
                    return LineWeight.LineWeight090;
                case 4:
                    return LineWeight.LineWeight106;
                case 5:
                    return LineWeight.LineWeight140;
                default:
                    if (pixels > 5)
                    {
                        return LineWeight.LineWeight200;
                    }
                    else
                    {
                        return LineWeight.LineWeight030;
                    }
            }
        }

        #endregion
        #region Name conventions

        public string CreateCorrectCADName(IEObjectTypeWithName type, string name, bool bSetEmptyStrToZero)
        {
            // Only when bSetEmptyStrToZero is true is the name filtered; when false it comes back
            // unchanged, even with characters the lists below would replace.
            if (bSetEmptyStrToZero && name == string.Empty)
            {
                return "0";
            }
            else if (!bSetEmptyStrToZero)
            {
                return name;
            }

            string invalidChars = string.Empty;

            switch (type)
            {
                case IEObjectTypeWithName.OnBlock:
                    invalidChars = "! .,?%*@#$%^&'\"\\/|~;[]{}()<>`\t\r\n+=";
                    break;
                case IEObjectTypeWithName.OnLayer:
                    invalidChars = "<>\\/\":?*|,+=";
                    break;
                case IEObjectTypeWithName.OnNoFilter:
                    break;
                default:
                    break;
            }

            // Each listed character becomes '_': with OnLayer, "a/b:c" gives "a_b_c", while
            // OnNoFilter leaves the name as it is.
            StringBuilder sb = new StringBuilder(name);

            for (int i = 0; i < invalidChars.Length; i++)
            {
                sb.Replace(invalidChars[i], '_');
            }

            return sb.ToString();
        }
        #endregion

        public static Color ConvertFromWin32Color(Int32 color)
        {
            int bMask = 0x0000FF;
            int gMask = 0x00FF00;
            int rMask = 0xFF0000;

            int b = color & bMask;
            int g = (color & gMask) >> 8;
            int r = (color & rMask) >> 16;

            // FromArgb(red, green, blue) receives the low byte first, so it becomes red: 0x0000FF
            // gives R = 255, G = 0, B = 0; bits above the lowest 24 are dropped.
            return Color.FromArgb(b, g, r);
        }
    }
}
