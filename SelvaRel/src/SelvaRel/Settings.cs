using Autodesk.AutoCAD.Geometry;
using WelneNix;


namespace SelvaRel
{
	/// <summary>
	/// A set of functions for changing the Autocad drawing environment.
	/// </summary>
	internal static class Settings
	{
		/// <summary>
		/// Sets the Distance Unit for the current drawing environment.
		/// </summary>
		/// <param name="units">The desired distance units value.  See AUTOCAD documentation for the Database.Insunits for possible values</param>
		public static void SetDistanceUnits(int hSession, int units)
		{
			Civil3DSession session = Civil3DSessions.GetSession(hSession);	
			Autodesk.AutoCAD.DatabaseServices.Database db = session.CurrentDatabase;
			// The int is cast straight to UnitsValue with no range check, so a value outside the
			// enumeration is stored as given.
			db.Insunits = (Autodesk.AutoCAD.DatabaseServices.UnitsValue)units;
		}

		/// <summary>
		/// Sets the Angle Unit for the current drawing environment.
		/// </summary>
		/// <param name="units">The desired angle units value.  See AUTOCAD documentation for the Database.Aunits for possible values</param>
		public static void SetAngleUnits(int hSession, int units)
		{
			Civil3DSession session = Civil3DSessions.GetSession(hSession);	
			Autodesk.AutoCAD.DatabaseServices.Database db = session.CurrentDatabase;
			// The value is passed as a plain int, with no cast and no range check.
			db.Aunits = units;
		}
	}

}
