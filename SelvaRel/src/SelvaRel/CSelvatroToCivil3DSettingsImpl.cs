using System;
using System.EnterpriseServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using WelneNix;

namespace SelvaRel
{
	/// <summary>
	/// COM component for changing the drawing settings.
	/// </summary>
	[Guid("04718609-CAE5-4272-A752-15DF26B667ED")]
	[ProgId("SelvaRel.CSelvatroToCivil3DSettingsImpl")]
	public class CSelvatroToCivil3DSettingsImpl : ServicedComponent, ISelvatroToCivil3DSettings
	{
		/// <summary>
		/// Sets the Distance Unit for the current drawing environment.
		/// </summary>
		/// <param name="units">The desired distance units value.  See AUTOCAD documentation for the Database.Insunits for possible values</param>
		public void Settings_SetDistanceUnits(int hSession, int units)
		{
			// Every COM entry point only traces exceptions. The calling program never sees a
			// failure, for example from a bad session handle or value.
			try
			{
				Settings.SetDistanceUnits(hSession, units);
			}
			catch(Exception e)
			{
				AlnoTro.Utility.TraceExceptionMessage(e);
			}
		}

		/// <summary>
		/// Sets the Angle Unit for the current drawing environment.
		/// </summary>
		/// <param name="units">The desired angle units value.  See AUTOCAD documentation for the Database.Aunits for possible values</param>
		public void Settings_SetAngleUnits(int hSession, int units)
		{
			try
			{
				Settings.SetAngleUnits(hSession, units);
			}
			catch(Exception e)
			{
				AlnoTro.Utility.TraceExceptionMessage(e);
			}
		}

		public void GlobalSettings_SetTextSize(int hSession, double text_size)
		{
			try
			{
				Civil3DSession session = Civil3DSessions.GetSession(hSession);
				// Text size goes into the session's global settings, not the drawing. Point labels
				// and attribute rows created later are sized and spaced from it.
				session.CurrentGlobalSettings.TextSize = text_size;
			}
			catch(Exception e)
			{
				AlnoTro.Utility.TraceExceptionMessage(e);
			}
		}
	}
}
