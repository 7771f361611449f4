using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AECC.Interop.Land;
using Autodesk.AECC.Interop.UiLand;

namespace QuariTra
{
    /// <summary>
    /// Point group helpers that identify groups by handle string.
    /// </summary>
    public static class PointGroupIE
    {
        /// <summary>
        /// Returns the handle of the first existing group whose name matches exactly
        /// (case-sensitive). A new group is added only when none matches. Returns an empty string
        /// when the application or document is not obtained.
        /// </summary>
        public static string Create(string name)
        {
            // Get an instance of AutoCAD
            AcadApplication acadApp = WelneNix.Services.GetOrCreateAcadInstance(bCreate: true);

            // Get the class needed for Civil 3D 2009/2010
            AeccApplication aeccApp = (AeccApplication)acadApp.GetInterfaceObject(WelneNix.Services.GetAeccApplicationString());
            if (aeccApp != null)
            {
                // Get the top level document object
                IAeccDocument aeccDoc = (IAeccDocument)aeccApp.ActiveDocument;

                IAeccDatabase aeccDb = (IAeccDatabase)aeccApp.ActiveDocument.Database;
                if (aeccDoc != null)
                {
                    // Reuse an existing point group with this name
                    foreach (AeccPointGroup g in aeccDoc.PointGroups)
                    {
                        if (g.Name == name) return WelneNix.AeccDatabaseServices.ObjectIdToHandle(g.ObjectID);
                    }
                    AeccPointGroup new_group = aeccDoc.PointGroups.Add(name);
                    return WelneNix.AeccDatabaseServices.ObjectIdToHandle(new_group.ObjectID);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Nothing happens when the group handle does not resolve to an object. The point is
        /// created only after the group is found.
        /// </summary>
        public static void AddPoint(string point_group_handle, double n, double e, double h)
        {
            // Get an instance of AutoCAD
            AcadApplication acadApp = WelneNix.Services.GetOrCreateAcadInstance(bCreate: true);

            // Get the class needed for Civil 3D 2009/2010
            AeccApplication aeccApp = (AeccApplication)acadApp.GetInterfaceObject(WelneNix.Services.GetAeccApplicationString());
            if (aeccApp != null)
            {
                IAeccDatabase aeccDb =
                    (IAeccDatabase)aeccApp.ActiveDocument.Database;
                if (aeccDb != null)
                {
                    // This is a direct cast, so a handle of another object type throws instead of
                    // giving null.
                    AeccPointGroup aeccGroup = (AeccPointGroup)aeccDb.ObjectIdToObject(WelneNix.AeccDatabaseServices.HandleToObjectId(point_group_handle));
                    if (aeccGroup != null)
                    {
                        // Civil 3D takes X, Y, Z, so east comes first and north second, as in
                        // AeccPointIE.Create.
                        double[] coordinates = { e, n, h };
                        // Add the point to the drawing database
                        AeccPoint point = aeccDb.Points.Add(coordinates);

                        // Include the point's number in the group query
                        string number = point.Number.ToString();
                        // IncludeNumbers is a comma-separated list that is rewritten in full each
                        // time. For example, "12,15" with point 20 becomes "12,15,20", and an
                        // empty list becomes "20".
                        string included = aeccGroup.QueryBuilder.IncludeNumbers;
                        aeccGroup.QueryBuilder.IncludeNumbers =
                            string.IsNullOrEmpty(included) ? number : included + "," + number;
                    }
                }
            }
        }

    }
}
