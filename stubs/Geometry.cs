// Stand-in for the AutoCAD geometry types (Autodesk.AutoCAD.Geometry, .Colors, .Runtime): plain
// values for the drawing's stand-in; a matrix here only moves points, as block references need.
namespace Autodesk.AutoCAD.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) : this() { X = x; Y = y; }

        public double X { get; private set; }
        public double Y { get; private set; }
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) : this() { X = x; Y = y; Z = z; }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        /// <summary>
        /// Unlike AutoCAD's TransformBy, which applies the whole matrix, this stub only adds the
        /// matrix's displacement, so rotations and scales have no effect.
        /// </summary>
        public Point3d TransformBy(Matrix3d leftSide)
        {
            return new Point3d(X + leftSide.DX, Y + leftSide.DY, Z + leftSide.DZ);
        }
    }

    public struct Matrix3d
    {
        /// <summary>
        /// Only a displacement is held here, whereas AutoCAD's Matrix3d is a full 4 by 4 matrix.
        /// </summary>
        internal double DX, DY, DZ;

        public static Matrix3d Displacement(double dx, double dy, double dz)
        {
            return new Matrix3d { DX = dx, DY = dy, DZ = dz };
        }
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByLayer, ByColor, ByAci }

    public class Color
    {
        public ColorMethod ColorMethod { get; private set; }
        public short ColorIndex { get; private set; }
        public byte Red { get; private set; }
        public byte Green { get; private set; }
        public byte Blue { get; private set; }

        public static Color FromColor(System.Drawing.Color value)
        {
            return new Color { ColorMethod = ColorMethod.ByColor, Red = value.R, Green = value.G, Blue = value.B };
        }

        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex)
        {
            return new Color { ColorMethod = colorMethod, ColorIndex = colorIndex };
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    public enum ErrorStatus
    {
        NullObjectId,
        NotInDatabase,
        AlreadyInDb,
        UnknownHandle,
        KeyNotFound,
        DuplicateRecordName,
        NoActiveTransactions,
    }

    public class Exception : System.Exception
    {
        public Exception(ErrorStatus errorStatus) : base(errorStatus.ToString())
        {
            ErrorStatus = errorStatus;
        }

        public ErrorStatus ErrorStatus { get; private set; }
    }
}
