/*
 * Reads an STL file into a new layer of the working drawing and writes the drawing's Face entities
 * back out as ASCII or binary STL. Öffne parses the file with STLDocument.Read, ÖffneFenster
 * creates a layer with a free name derived from the file name, and ErstellePunktwolke hands facets
 * and layer to a BackgroundWorker whose DoWork builds the meshes through ErstellePolyFaceMesh
 * while the progress bar is fed from ProgressChanged. Saving collects one triangle per Face
 * through GibFacetsAusZeichnung and lets STLDocument write it. Further private helpers add facets
 * as single Face entities or as closed 3D polylines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.Format.STL;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Datei
{
  internal class PunktWolkeSTL
  {
    #region Öffnen

    /// <summary>
    /// Any exception while opening or parsing is logged rather than passed to the caller; loading
    /// continues in the background after this returns.
    /// </summary>
    public static void Öffne(string pfad)
    {
      try
      {
        using (System.IO.Stream stream = new StreamReader((pfad)).BaseStream)
        {
          if (stream != null)
          {
            STLDocument doc = STLDocument.Read(stream);
            // The stream is closed right after parsing, as the document no longer needs the file.
            stream.Close();
            stream.Dispose();

            if (doc != null)
            {
              // The layer is named after the file name without its extension.
              string dateiname = Sollavex.Gemeinsam.Allgemein.Datei.GibDateinameOhneTyp(Sollavex.Gemeinsam.Allgemein.Datei.GibDateinameNurAusString(pfad, "CAN"));

              ÖffneFenster(doc, dateiname);
            }
          }
          else
          {
            Fehler.Info("Der Dateipfad ist ungültig!");
          }
        }
      }
      catch (System.Exception ex)
      {
        Fehler.Info(ex, true);
      }
    }

    /// <summary>
    /// Picks a layer name not yet present and creates that layer for the imported facets.
    /// </summary>
    private static void ÖffneFenster(STLDocument doc, string dateiname)
    {
      string layerName = (dateiname);
      if (Layerly.Layer.IstVorhanden(layerName))
      {
        // If the name is taken, "_" is appended and ZaehleHoch is applied by reference until
        // IstVorhanden reports the name as free.
        layerName += "_";
        while (Layerly.Layer.IstVorhanden(layerName))
        {
          Sollavex.Gemeinsam.Allgemein.Strings.ZaehleHoch(ref layerName);
        }
      }
      ObjektID layerId = Layerly.Layer.Erzeuge(layerName);

      ErstellePunktwolke(doc.Facets, layerId);
    }


    /// <summary>
    /// Returns true as soon as the worker is started, not when the meshes exist; the facets must
    /// stay unchanged until the worker completes.
    /// </summary>
    private static bool ErstellePunktwolke(ICollection<Facet> facets, ObjektID layerId)
    {
      CADprogramm.InitialisiereFortschrittsanzeige("Oeffne CAN.STL:", 0, 100);

      // Lets the UI process pending messages so the freshly initialised progress bar is painted
      // before the work starts.
      Application.DoEvents();

      var bw = new BackgroundWorker();

      bw.DoWork += bw_DoWork;
      bw.RunWorkerCompleted += bw_RunWorkerCompleted;
      bw.ProgressChanged += bw_ProgressChanged;

      Application.DoEvents();

      // RunWorkerAsync takes a single argument, so facets and layer travel together in a tuple
      // that bw_DoWork unpacks.
      var t = new Tuple<ICollection<Facet>, ObjektID>(facets, layerId);
      // This is set before RunWorkerAsync; the first ReportProgress throws
      // InvalidOperationException if it runs before this line does.
      bw.WorkerReportsProgress = true;
      bw.RunWorkerAsync(t);

      return true;
    }

    /// <summary>
    /// Raised on the thread that started the worker; the reported number is passed unchanged to the
    /// progress display.
    /// </summary>
    private static void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      CADprogramm.ErhöheFortschrittsanzeige(e.ProgressPercentage);
    }

    /// <summary>
    /// Refreshes the drawing and closes the progress bar whether or not the work failed; e.Error is
    /// set only if bw_DoWork threw, and the Boolean in e.Result is not read.
    /// </summary>
    private static void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      Zeichnung.AktualisiereMinimal();
      CADprogramm.DeinititialisiereFortschrittsanzeige();
      if (e.Error != null)
      {
        Fehler.Info(e.Error, true);
      }
    }

    /// <summary>
    /// Runs on a worker thread; the sender is the worker, so the mesh builder reports progress
    /// through it.
    /// </summary>
    private static void bw_DoWork(object sender, DoWorkEventArgs e)
    {
      var erzeuger = new ErstellePolyFaceMesh((BackgroundWorker)sender);
      var argumente = (Tuple<ICollection<Facet>, ObjektID>)e.Argument;
      e.Result = erzeuger.FügeEinPolyFaceMeshes(argumente.Item1, argumente.Item2);
    }

    /// <summary>
    /// Adds every facet as a separate Face in one transaction; every steps-th facet is run through
    /// an awaited task and advances the progress bar by 1, the rest run inline.
    /// </summary>
    private static async void ZeichnePolyFaceMesh(ICollection<Facet> facets, ObjektID layerId)
    {
      var db = HostApplicationServices.WorkingDatabase;
      using (var tr = db.TransactionManager.StartTransaction())
      {
        try
        {
          BlockTableRecord bereich;
          bereich = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

          if (bereich != null && bereich.IsWriteEnabled)
          {
            CADprogramm.InitialisiereFortschrittsanzeige("Oeffne CAN.STL:", 0, 100);

            int zaehler = 0;
            // Example: 1000 facets give steps 10 and about 100 progress ticks; under 100 facets
            // steps is 1, so every facet takes the task path.
            int steps = Math.Max(1, facets.Count / 100);
            foreach (var facet1 in facets)
            {

              var fc = facet1;
              if (zaehler % steps == 0)
              {
                Task<bool> apple = Task.Factory.StartNew(() => { return Test1(fc, bereich, layerId, tr); });
                await apple;
                CADprogramm.ErhöheFortschrittsanzeige(1);
              }
              else
              {
                Test1(fc, bereich, layerId, tr);
              }

              zaehler++;
            }
          }

          tr.Commit();
          CADprogramm.DeinititialisiereFortschrittsanzeige();
        }
        catch (System.Exception ex)
        {
          Fehler.Info(ex, true);

          tr.Abort();
        }
      }
    }

    /// <summary>
    /// Adds one triangle as a Face; null facets, null vertex lists and facets without exactly three
    /// vertices are skipped, and true is returned in every case.
    /// </summary>
    private static bool Test1(Facet facet, BlockTableRecord bereich, ObjektID layerId, Transaction tr)
    {
      if (facet != null)
      {

        if (facet.Vertices != null)
        {
          if (facet.Vertices.Count == 3)
          {
            // The first corner is repeated as the fourth so the four-corner Face forms a triangle.
            using (Face face = new Face(facet.Vertices[0].Punkt, facet.Vertices[1].Punkt, facet.Vertices[2].Punkt, facet.Vertices[0].Punkt, true, true, true, true))
            {
              // Color index 256 with ByLayer makes the face take the layer's color.
              face.Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);

              face.LayerId = layerId.GibObjectID();
              bereich.AppendEntity(face);
              tr.AddNewlyCreatedDBObject(face, true);
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Adds a closed 3D polyline for each three-vertex facet, built from the first two vertices and
    /// the point of the facet normal.
    /// </summary>
    private static void ErstelleLinienwolke(IEnumerable<Facet> facets, ObjektID layerId)
    {
      var db = HostApplicationServices.WorkingDatabase;
      using (var tr = db.TransactionManager.StartTransaction())
      {
        try
        {
          foreach (var facet in facets)
          {
            if (facet != null)
            {
              if (facet.Vertices != null)
              {
                if (facet.Vertices.Count == 3)
                {
                  var vericessAlsPunkte = new Point3dCollection();
                  vericessAlsPunkte.Add(facet.Vertices[0].Punkt);
                  vericessAlsPunkte.Add(facet.Vertices[1].Punkt);
                  vericessAlsPunkte.Add(facet.Normal.Punkt);
                  var polyline = new Polyline3d(Poly3dType.SimplePoly, vericessAlsPunkte, true);
                  polyline.Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
                  polyline.LayerId = layerId.GibObjectID();

                  BlockTableRecord bereich;
                  // The current space is opened again for each facet inside the same transaction;
                  // if it is not writable, the polyline is not appended.
                  bereich = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

                  if (bereich != null && bereich.IsWriteEnabled)
                  {
                    bereich.AppendEntity(polyline);
                    tr.AddNewlyCreatedDBObject(polyline, true);
                  }
                }
              }
            }
          }

          tr.Commit();
        }
        catch (System.Exception ex)
        {
          Fehler.Info(ex, true);

          tr.Abort();
        }
      }
    }
    #endregion

    #region Speichern
    /// <summary>
    /// Speichert eine Zeichnung im ASCII-Format
    /// </summary>
    /// <param name="pfad">Zieldatei</param>
    public static void SpeichereText(string pfad)
    {
      Speichere(pfad, false);
    }

    /// <summary>
    /// Speichert eine Zeichnung im Binärformat
    /// </summary>
    /// <param name="pfad">Zieldatei</param>
    public static void SpeichereBinär(string pfad)
    {
      Speichere(pfad, true);
    }

    /// <summary>
    /// Unterfunktion: Speichert eine Zeichnung im ASCII- oder Binärformat
    /// </summary>
    /// <param name="pfad">Zieldatei</param>
    public static void Speichere(string pfad, bool binär)
    {
      // StreamWriter creates or empties the target file at once, and an exception from opening it
      // is outside the inner try and reaches the caller.
      using (System.IO.Stream stream = new StreamWriter(pfad).BaseStream)
      {
        try
        {
          if (stream != null)
          {
            string layerName;
            // The solid name becomes the layer name of the first readable face, or empty when the
            // drawing has no faces.
            IEnumerable<Facet> facets = GibFacetsAusZeichnung(out layerName);
            STLDocument doc = new STLDocument(layerName, facets);
            if (binär)
            {
              doc.WriteBinary(stream);
            }
            else
            {
              doc.WriteText(stream);
            }
          }
          else
          {
            Fehler.Info("Der Dateipfad ist ungültig!");
          }
        }
        catch (System.Exception ex)
        {
          Fehler.Info(ex, true);
        }
        finally
        {
          // The stream is closed here even after a logged error, and the using block disposes it
          // once more.
          stream.Close();
          stream.Dispose();
        }
      }
    }

    /// <summary>
    /// Collects one facet per Face in the drawing; the transaction is only read from and is
    /// disposed without a commit.
    /// </summary>
    private static IEnumerable<Facet> GibFacetsAusZeichnung(out string layerName)
    {
      var facets = new List<Facet>();
      layerName = "";
      var db = HostApplicationServices.WorkingDatabase;
      using (var tr = db.TransactionManager.StartTransaction())
      {
        try
        {
          var zeichnung = new Zeichnung();
          foreach (var facper in zeichnung.GibAlle_Faces())
          {
            var fac3d = tr.GetObject(facper.GibObjectID(), OpenMode.ForRead) as Face;
            if (fac3d != null && fac3d.IsReadEnabled)
            {
              // Only the first three corners are taken, so a Face whose fourth corner differs
              // loses part of its surface, and no normal is set here.
              var ep3d = fac3d.GetVertexAt(0);
              var zp3d = fac3d.GetVertexAt(1);
              var dp3d = fac3d.GetVertexAt(2);
              var pzero3 = new Vertex(ep3d.X, ep3d.Y, ep3d.Z);
              var pone03 = new Vertex(zp3d.X, zp3d.Y, zp3d.Z);
              var ptwo03 = new Vertex(dp3d.X, dp3d.Y, dp3d.Z);
              var facet = new Facet();
              facet.Vertices.Add(pzero3);
              facet.Vertices.Add(pone03);
              facet.Vertices.Add(ptwo03);
              facets.Add(facet);
              if (string.IsNullOrEmpty(layerName)) { layerName = Layer.GibName(ObjektID.Gib(fac3d.LayerId)); }
            }
            else
            {
              // A face that cannot be opened as Face is logged and skipped.
              Fehler.Info("return 9d8a3bf51d000");
            }
          }
        }
        catch (System.Exception ex)
        {
          Fehler.Info(ex, true);
        }
      }
      // After an exception the facets gathered so far are still returned, so a partial STL can be
      // written.
      return facets;
    }

    #endregion
  }
}
