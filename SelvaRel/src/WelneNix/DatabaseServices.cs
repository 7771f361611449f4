/*
 * Translates between hexadecimal handle strings and AutoCAD ObjectIds, and finds or creates a
 * layer by name within a caller's transaction.
 */
using System;
using WelneNix;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;
using SelvaRel;

namespace WelneNix
{
    public class DatabaseServices
    {
        public static ObjectId HandleToObjectId(string handle, Database db)
        {
            try
            {
                // Handles are read as base 16, the form Handle.ToString produces below: "1A3" is
                // 419. Any parse or lookup failure returns ObjectId.Null.
                long lhandle = Convert.ToInt64(handle, 16);
                Handle h = new Handle(lhandle);
                ObjectId id = db.GetObjectId(false, h, 0);
                return id;
            }
            catch
            {
                return ObjectId.Null;
            }

        }

        public static string ObjectIdToHandle(ObjectId id)
        {
            try
            {
               string handle = id.Handle.ToString();
               return handle;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Needs an open transaction on db, since the layer table is read through trans.
        /// </summary>
        public static ObjectId CreateOrReturnLayer(string layerName, Database db, Transaction trans)
        {
            if (layerName == string.Empty)
            {
                return ObjectId.Null; /* Use layer "0" */
            }

            ObjectId layerTableId = db.LayerTableId;

            // The table is opened for read first and upgraded to write only when a layer must be
            // added.
            LayerTable lt = (LayerTable)trans.GetObject(layerTableId, OpenMode.ForRead, false);

            // If it already exists, then return identifier

            if (lt.Has(layerName))
            {
                return lt[layerName];
            }
            else
            {
                // If it doesn't exist, then create a new layer

                ObjectId normalLayerId = ObjectId.Null;

                LayerTableRecord ltr = new LayerTableRecord();
                using (ltr)
                {
                    ltr.Name = layerName;
                    lt.UpgradeOpen();
                    lt.Add(ltr);
                    trans.TransactionManager.AddNewlyCreatedDBObject(ltr, true);
                    // The ObjectId is read inside the block, after the record has joined the table
                    // and the transaction.
                    normalLayerId = ltr.ObjectId;
                }

                return normalLayerId;
            }
        }
    }
}
