using System;
using Autodesk.AutoCAD.Geometry;
using WelneNix;

namespace AlnoTro
{
	/// <summary>
	/// Creates  a TIN Surface
	/// </summary>
	public class TinSurface
	{
		/// <summary>
		/// Creates a TIN surface.
		/// </summary>
		/// <param name="name">The name of the TIN surface.</param>
		/// <param name="layer_name">The layer in which to place the surface.</param>
		/// <param name="description">The description of the surface.</param>
		/// <param name="style">The surface style to use.</param>
		/// <returns>The handle of the created surface.</returns>
		public static string Create(int hSession, string name, string layer_name, string description, string style)
		{
			// Works through the Civil 3D COM API on the application's active document.
			Autodesk.AutoCAD.Interop.AcadApplication acadInt = Services.GetOrCreateAcadInstance(true);
			Autodesk.AECC.Interop.UiLand.AeccApplication aeccInt = (Autodesk.AECC.Interop.UiLand.AeccApplication)acadInt.GetInterfaceObject(Services.GetAeccApplicationString());
			// Returns an empty string when the Civil 3D application or database is not available,
			// so callers must treat an empty handle as failure.
			if(null != aeccInt)
			{

				Autodesk.AECC.Interop.UiLand.IAeccDocument iAeccDoc = (Autodesk.AECC.Interop.UiLand.IAeccDocument)aeccInt.ActiveDocument;
				Autodesk.AECC.Interop.Land.IAeccDatabase iAeccDb = (Autodesk.AECC.Interop.Land.IAeccDatabase)aeccInt.ActiveDocument.Database;
				if(null != iAeccDb)
				{

					Autodesk.AECC.Interop.Land.AeccTinCreationData creationData = new Autodesk.AECC.Interop.Land.AeccTinCreationDataClass();
					creationData.Name = name;
					creationData.Layer = layer_name;
					creationData.BaseLayer = layer_name;
					creationData.Description = description;
					// The surface always gets the Selvatro style, which is created the first time
					// it is needed.
					creationData.Style = TinSurface.GetOrCreateSelvatroSurfaceStyle(iAeccDoc);
					Autodesk.AECC.Interop.Land.AeccTinSurface pSurf = iAeccDoc.Surfaces.AddTinSurface(creationData);
					// Point additions and point groups are enabled so that AddPoints can attach
					// groups to the surface later.
					pSurf.DefinitionProperties.UseAddPoint = true;
					pSurf.DefinitionProperties.UsePointGroups = true;
					return AeccDatabaseServices.ObjectIdToHandle(pSurf.ObjectID);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Adds the points with numbers between pt_number_first and
		/// pt_number_last (inclusive) to the TIN surface.
		/// </summary>
		/// <param name="surface_id">The surface handle.</param>
		/// <param name="pt_number_first">The first point number.</param>
		/// <param name="pt_number_last">The last point number.</param>
		public static void AddPoints(int hSession, string surface_id, string pt_number_first, string pt_number_last)
		{
			Autodesk.AutoCAD.Interop.AcadApplication acadInt = Services.GetOrCreateAcadInstance(true);
			Autodesk.AECC.Interop.UiLand.AeccApplication aeccInt = (Autodesk.AECC.Interop.UiLand.AeccApplication)acadInt.GetInterfaceObject(Services.GetAeccApplicationString());
			if(null != aeccInt)
			{
				Autodesk.AECC.Interop.UiLand.IAeccDocument iAeccDoc = (Autodesk.AECC.Interop.UiLand.IAeccDocument)aeccInt.ActiveDocument;
				Autodesk.AECC.Interop.Land.IAeccDatabase iAeccDb = (Autodesk.AECC.Interop.Land.IAeccDatabase)aeccInt.ActiveDocument.Database;
				if(null != iAeccDb)
				{
				
					// surface_id is the handle string returned by Create.
					int surfaceOID = AeccDatabaseServices.HandleToObjectId(surface_id);
					Autodesk.AECC.Interop.Land.AeccTinSurface pTinSurface = (Autodesk.AECC.Interop.Land.AeccTinSurface)iAeccDb.ObjectIdToObject(surfaceOID);
				
					// If the handle resolves to no object, nothing is added and no error is
					// raised.
					if(null != pTinSurface)
					{
						// Each call adds a new group with a GUID name, so names never clash. The
						// groups stay in the drawing after the call.
						string sPointGroupName = TinSurface.GetNewPointGroupName();
						Autodesk.AECC.Interop.Land.AeccPointGroup pPtGroup = iAeccDoc.PointGroups.Add(sPointGroupName);
						// Builds an inclusive range query. For example, "100" and "250" give
						// "100-250".
						string sIncludePointNumbers = pt_number_first + "-" + pt_number_last;
						pPtGroup.QueryBuilder.IncludeNumbers = sIncludePointNumbers;
						SelvaRel.Civil3DSession  session = SelvaRel.Civil3DSessions.GetSession(hSession);	
						Autodesk.AutoCAD.ApplicationServices.Document doc = session.CurrentDocument;
						Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;
						// PointCount is read after the query is set, so it reports how many points
						// matched the range.
						string message = "AddPoints, group name = " + pPtGroup.Name + ", num of points= " + pPtGroup.PointCount;
						ed.WriteMessage(message);
						pTinSurface.PointGroups.Add(pPtGroup);
						// Rebuilds the surface so that the new group's points are triangulated.
						pTinSurface.Update();
					}
				}
			}
		}

		/// <summary>
		/// A unique random name generator
		/// </summary>
		/// <returns>A unique random name</returns>
		public static string GetNewPointGroupName()
		{
			// A GUID string gives a name no existing point group uses.
			return Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Retrieves or creates the Selvatro Surface style
		/// </summary>
		/// <param name="oAeccDoc">The active drawing.</param>
		/// <returns>The name of the Selvatro Surface style</returns>
		public static string GetOrCreateSelvatroSurfaceStyle(Autodesk.AECC.Interop.UiLand.IAeccDocument oAeccDoc)
		{
			string surfaceStyleName = "Selvatro Surface Style";
			// Indexing a style that does not exist throws. Any exception here is taken to mean the
			// style is missing, and the style is created.
			try
			{
				Autodesk.AECC.Interop.Land.AeccSurfaceStyle oSurfaceStyle = (Autodesk.AECC.Interop.Land.AeccSurfaceStyle)
					oAeccDoc.SurfaceStyles[surfaceStyleName];
				// Already have a currect surface style, so just return it.
				return surfaceStyleName;
			}
			catch
			{
				// Create a new surface style.
				Autodesk.AECC.Interop.Land.AeccSurfaceStyle oSurfaceStyle = (Autodesk.AECC.Interop.Land.AeccSurfaceStyle)oAeccDoc.SurfaceStyles.Add(surfaceStyleName);
				// Plan View Turn On
				oSurfaceStyle.TriangleStyle.DisplayStylePlan.Visible = true;
				// Outer Boundary Turn Off
				oSurfaceStyle.BoundaryStyle.DisplayExteriorBoundaries = false;
				oSurfaceStyle.BoundaryStyle.DisplayStylePlan.Visible = true;
				// Inner Boundary Turn Off
				oSurfaceStyle.BoundaryStyle.DisplayInteriorBoundaries = false;
				// Cancel Contour
				oSurfaceStyle.ContourStyle.MajorContourDisplayStylePlan.Visible = false;
				oSurfaceStyle.ContourStyle.MinorContourDisplayStylePlan.Visible = false;
				oSurfaceStyle.ContourStyle.UserContourDisplayStylePlan.Visible = false;
				// Point Turn Off
				oSurfaceStyle.PointStyle.DisplayStylePlan.Visible = false;
				// Grid Turn Off
				oSurfaceStyle.GridStyle.DisplayStylePlan.Visible = false;
				// Trend Direction Turn Off
				oSurfaceStyle.DirectionStyle.DisplayStylePlan.Visible = false;
				// Elevation Turn Off
				oSurfaceStyle.ElevationStyle.DisplayStylePlan.Visible = false;
				// Slope Turn Off
				oSurfaceStyle.SlopeStyle.DisplayStylePlan.Visible = false;
				// Slope Arrow Turn Off
				oSurfaceStyle.SlopeArrowStyle.DisplayStylePlan.Visible = false;
				// Water Flow Turn Off
				oSurfaceStyle.WatershedStyle.DisplayStylePlan.Visible = false;
					
			}

			// Reached only after the style has been created in the catch block.
			return surfaceStyleName;
		}

	}
}
