/*
 * Declares two COM interfaces. IMessageFilter is the standard OLE message filter with its fixed
 * IID, and its three members are laid out so that an implementation can be registered with COM.
 * With a filter in place, a caller can decide whether to retry calls that a busy application
 * rejects. ISelvatroToCivil3DAPI lists the drawing operations offered under its own IID: start-up,
 * sessions, document locks, transactions, settings, and creation of points, polylines, arcs,
 * blocks, layers, surfaces, meshes, alignments, corridors, attributes and text. Session_Open
 * returns an int, and every member after it takes an int hSession. Most create members return the
 * new object's id as a string.
 */
using System;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AECC.Interop.Land;
using Autodesk.AECC.Interop.UiLand;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PellaNex
{
    /**
 * Enables apps to wait until the applciation is not busy. OLE calls
 * can be rejected or even cause the system to lockup if all apps (caller
 * and callee) do not handle system wide busy conditions.
 */
    [ComImport, Guid("00000016-0000-0000-C000-000000000046"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMessageFilter
    {
        /// <summary>
        /// PreserveSig hands the int back as the raw return code and does not turn it into an
        /// HRESULT exception. The filter's answer must reach COM unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int HandleInComingCall(
            int dwCallType,
            IntPtr hTaskCaller,
            int dwTickCount,
            IntPtr lpInterfaceInfo);

        /// <summary>
        /// COM reads the return value as follows: -1 cancels the rejected call, 0 to 99 retries it
        /// at once, and 100 or more waits that many milliseconds before retrying.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int RetryRejectedCall(
            IntPtr hTaskCallee,
            int dwTickCount,
            int dwRejectType);

        /// <summary>
        /// This is called when a window message arrives while an outgoing call is waiting. The
        /// returned code tells COM whether to dispatch the message, discard it or leave it queued.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int MessagePending(
            IntPtr hTaskCallee,
            int dwTickCount,
            int dwPendingType);
    }

    /// <summary>
    /// The fixed GUID is this interface's IID for COM clients. Changing it, or reordering or
    /// removing members, changes the binary contract those clients were built against.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("85CDB4CF-C0EF-4c87-A810-673EFD6BE037")]
    public interface ISelvatroToCivil3DAPI
    {
        bool Application_Initialize(bool bCreate);

        void Application_ZoomExtents();

        int Session_Open();

        void Session_Close(int hSession);


        void Session_OpenDocumentLock(int hSession);

        void Session_CloseDocumentLock(int hSession);

        void Session_OpenTransaction(int hSession);

        void Session_CloseTransaction(int hSession);

        void Settings_SetDistanceUnits(int hSession, int units);

        void Settings_SetAngleUnits(int hSession, int units);

        void GlobalSettings_SetTextSize(int hSession, double text_size);

        string AeccPoint_Create(int hSession, string point_name, string layer_name, double n, double e, double h);

        string AeccPoint_Create_2(int hSession, string point_name, string layer_name, double n, double e, double h, int color, int style);

        void AeccPoint_SetColor(int hSession, string id, int color);

        void AeccPoint_SetStyle(int hSession, string id, int style);

        string AeccPoint_GetPointNumberAsString(int hSession, string id);

        string Point_Create(int hSession, string layer_name, double n, double e, double h);

        string CarlsonPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, string elevation, string code_record);

        void CarlsonPointBlock_CreateDefinitions(int hSession);

        string TopsurvPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h);

        string Polyline_Create(int hSession, string name, string layer_name, bool use3d);

        string Polyline_Create_2(int hSession, string name, string layer_name, int color, int style, int width, bool use3d);

        string Polyline_AddPoint(int hSession, string id, double n, double e, double h, double bulge);

        void Polyline_SetColor(int hSession, string id, int color);

        void Polyline_SetStyle(int hSession, string id, int style);

        void Polyline_SetWidth(int hSession, string id, int width);


        string Arc_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle);

        /// <summary>
        /// This overload shares its name with the previous member. COM has no overloading, so
        /// interop exposes one of the two under a decorated name. The other members avoid this by
        /// using explicit _2 names.
        /// </summary>
        string Arc_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width);


        /// <summary>
        /// Two ids come back from this call: the return value and the out parameter hLine. A COM
        /// client therefore receives hLine through a by-reference argument.
        /// </summary>
        string TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style, int width, bool use3d, out string hLine);

        string TopsurvArcBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width, out string hLine);


        string Layer_Create(int hSession, string name);

        string Layer_Create_2(int hSession, string name, int color, int line_style, int line_width, int point_symbol, int area_fill_style, int area_transparency);

        void InfoLayers_Create(int hSession);


        string Surface_Create(int hSession, string name, string layer_name);

        void Surface_AddPoints(int hSession, string id, string pt_first, string pt_last);


        string PolyFaceMesh_Create(int hSession, string layer_name);

        string PolyFaceMesh_AddVertex(int hSession, string mesh_id, double n, double e, double h);

        /// <summary>
        /// The vertex indices are 16-bit shorts, so each value must lie between -32768 and 32767.
        /// </summary>
        string PolyFaceMesh_AddTriangle(int hSession, string mesh_id, short v0, short v1, short v2, short v3);



        string Alignment_Create(int hSession, string name, string layer_name);


        string Corridor_Create(int hSession, string name, string layer_name);


        string Attributes_CreateAttributeDefinition(
            int hSession,
            string hBlock,
            string attr_name,
            string tag_name,
            string attr_value,
            double n,
            double e,
            double h,
            string layer_name,
            int nAttr,
            bool bVisible);

        string Attributes_CreateAttribute(
            int hSession,
            string hBlockReference,
            string hAttributeDefinition,
            string attr_tag,
            string attr_value,
            double n,
            double e,
            double h);

        string Text_Write(int hSession, string layer_name, string text, double n, double e, double h, int nPos);

        void Text_WriteInfoText(
            int hSession,
            string name,
            string elevation,
            string codestyle,
            string attributes,
            double n,
            double e,
            double h);

        string Utility_GetBlockIdFromBlockReference(int hSession, string hBlockReference);

        void Utility_Regen(int hSession);
    }
}
