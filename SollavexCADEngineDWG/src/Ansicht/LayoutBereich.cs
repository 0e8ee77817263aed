/*
 * Lists the layouts of the working database and switches the current layout, including model and
 * paper space, then refreshes the background color and the drawing. It also computes a layout's
 * paper-space extents in a view's eye coordinates. Each lookup opens its own transaction on
 * HostApplicationServices.WorkingDatabase and logs errors through Fehler.Info instead of throwing.
 * The getters return an empty string or false on failure, and the Set methods pass that on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Basis;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Teigha.Colors;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
   class LayoutBereich : CADeditorBasis
   {
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static void LayoutManagerReset()
      {
         if (null == CADengineService.GibSingleton().LayoutManager)
         {
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static List<string> Liste()
      {
         // The list is created inside the transaction before the try, so a read failure returns
         // the names gathered so far (possibly none) rather than null.
         List<string> list = null;

         Database database = HostApplicationServices.WorkingDatabase;
         using (Transaction transaction = database.TransactionManager.StartTransaction())
         {
            list = new List<string>();

            try
            {
               // The layout dictionary is keyed by layout name, so its keys alone make up the
               // returned list, in dictionary order.
               DBDictionary layoutDictionary = (DBDictionary)database.LayoutDictionaryId.GetObject(OpenMode.ForRead);

               foreach (DBDictionaryEntry dbDictionaryEntry in layoutDictionary)
               {
                  list.Add(dbDictionaryEntry.Key);
               }

               transaction.Commit();
               layoutDictionary.Dispose();
            }
            catch (System.Exception exception)
            {
               // Any exception is logged and the transaction aborted; the read opens nothing for
               // write, so aborting only ends the transaction.
               Fehler.Info(exception, true);
               transaction.Abort();
            }
         }

         return list;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static List<string> Bereiche()
      {
         // Alias of Liste with the same result.
         return Liste();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static void Set(string name)
      {
         try
         {
            // Only Teigha runtime exceptions are caught and logged here; any other exception
            // reaches the caller.
            LayoutManager.Current.CurrentLayout = name;
         }
         catch (Teigha.Runtime.Exception exception)
         {
            Fehler.Info("", exception, true);
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static void SetLayout(string name)
      {
         // Order matters: the layout is switched first, then the background color is reapplied and
         // the drawing refreshed for the new layout.
         Set(name);
         Hintergrundfarbe.Setze();
         Zeichnung.Aktualisiere(true);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static bool GetLayoutExtents(Database db, Teigha.GraphicsSystem.View pView, ref BoundBlock3d bbox)
      {
         // Works on the given database, not the working one, and opens objects outside any
         // explicit transaction; returns false if the block table or paper space record cannot be
         // read.
         BlockTable blockTable =
            db.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;

         if (null != blockTable && blockTable.IsReadEnabled)
         {
            BlockTableRecord paperSpace =
           blockTable[BlockTableRecord.PaperSpace].GetObject(OpenMode.ForRead)
             as BlockTableRecord;

            if (null != paperSpace)
            {
               Layout layout = paperSpace.LayoutId.GetObject(OpenMode.ForRead) as Layout;

               var extents = new Extents3d();
               if (null != layout && layout.GetViewports().Count > 0)
               {
                  // The first id returned by GetViewports is skipped via this flag (in the DWG
                  // model it is the layout's overall paper viewport), so only the following
                  // viewports add their geometric extents.
                  var overall = true;
                  var viewports =
                     from id in layout.GetViewports().Cast<object>()
                     where id is ObjectId

                     select id;

                  foreach (var obj in viewports)
                  {
                     if (overall)
                     {
                        overall = false;
                        continue;
                     }

                     var viewport = ((ObjectId)obj).GetObject(OpenMode.ForRead) as Teigha.DatabaseServices.Viewport;
                     if (null != viewport)
                     {
                        extents.AddExtents(viewport.GeometricExtents);
                     }
                  }

                  // The union is moved into the view's eye coordinates with the view's viewing
                  // matrix before it is stored in bbox.
                  extents.TransformBy(pView.ViewingMatrix);
                  bbox.Set(extents.MinPoint, extents.MaxPoint);
               }
               else
               {
                  if (null != layout)
                  {
                     // A layout without viewports falls back to its stored Extents; with no layout
                     // at all, extents keep the value they got from the Extents3d constructor.
                     extents = layout.Extents;
                  }
               }

               bbox.Set(extents.MinPoint, extents.MaxPoint);

               // True only for non-degenerate extents: if min and max are the same point, bbox is
               // still set but the result is false.
               return (extents.MinPoint != extents.MaxPoint);
            }
         }

         return false;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static string GetModelSpace()
      {
         string name = "";

         Database database = HostApplicationServices.WorkingDatabase;

         using (Transaction transaction = database.TransactionManager.StartTransaction())
         {
            try
            {
               // Resolves the model space block record, follows its LayoutId to the Layout and
               // returns that layout's name; any exception leaves the result as the empty string.
               BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForRead);

               BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(
                  blockTable[BlockTableRecord.ModelSpace],
                  OpenMode.ForWrite);

               Layout layout = (Layout)transaction.GetObject(blockTableRecord.LayoutId, OpenMode.ForWrite);

               name = layout.LayoutName;

               transaction.Commit();
            }
            catch (System.Exception exception)
            {
               Fehler.Info("", exception, true);
            }
         }

         return name;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static string GetPaperSpace()
      {
         string name = "";

         Database database = HostApplicationServices.WorkingDatabase;

         using (Transaction transaction = database.TransactionManager.StartTransaction())
         {
            try
            {
               // Same lookup as GetModelSpace but for the paper space record; only Teigha runtime
               // exceptions are caught here.
               BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForRead);

               BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(
                  blockTable[BlockTableRecord.PaperSpace],
                  OpenMode.ForWrite);

               Layout layout = (Layout)transaction.GetObject(blockTableRecord.LayoutId, OpenMode.ForWrite);

               name = layout.LayoutName;

               transaction.Commit();

            }
            catch (Teigha.Runtime.Exception exception)
            {
               Fehler.Info("", exception, true);
            }

            return name;
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static void SetModelSpace()
      {
         // The layout name is read first and then passed through SetLayout, so a failed lookup
         // passes an empty name to Set.
         SetLayout(GetModelSpace());
         Zeichnung.Aktualisiere(true);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static void SetPaperSpace()
      {
         SetLayout(GetPaperSpace());
         Zeichnung.Aktualisiere(true);
      }
   }
}
