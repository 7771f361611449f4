/*
 * COM interface for unit and text-size settings, each applied to the session given by hSession.
 */
using System.Runtime.InteropServices;

namespace SelvaRel
{
  [GuidAttribute("3181B600-E284-42d5-B0B3-60FDBB863169")]
  public interface ISelvatroToCivil3DSettings
  {
    void Settings_SetDistanceUnits(int hSession, int units);

    void Settings_SetAngleUnits(int hSession, int units);

    void GlobalSettings_SetTextSize(int hSession, double text_size);
  }

}
