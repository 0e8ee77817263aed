/*
 * Turns a collection of triangle facets into polyface mesh entities in the current space of the
 * working database, inside one transaction that is committed or aborted as a whole. GibPunktAnzahl
 * counts the distinct corner points only to size the progress steps. WerteErstellt splits the
 * facets into chunks, each with its own point dictionary giving 1-based vertex numbers and a list
 * of number triples. FügePunktWeise then writes each chunk as one PolyFaceMesh, vertices first and
 * faces after, reporting progress through the BackgroundWorker passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.Format.STL;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Datei
{
  internal class ErstellePolyFaceMesh
  {
    /// <summary>
    /// Worker that progress is reported through; its WorkerReportsProgress must be true before the
    /// first ReportProgress call.
    /// </summary>
    private readonly BackgroundWorker bw;

    public ErstellePolyFaceMesh(BackgroundWorker bw)
    {
      this.bw = bw;
    }

    /// <summary>
    /// Counts distinct points over all facets, each point once, without splitting into chunks, so a
    /// point that WerteErstellt writes into several chunks is counted once here; the result only
    /// sizes progress intervals.
    /// </summary>
    private void GibPunktAnzahl(ICollection<Facet> facets, out int nummer)
    {
      var punkte = new Dictionary<Point3d, int>();
      var punktnummer = 1;
      var pmnummer = 0;
      foreach (var facet in facets)
      {
        // A facet without exactly three vertices is only logged; the loop below still takes its
        // first three.
        if (facet.Vertices.Count != 3)
        {
          Fehler.Info("return 14587dc4df000");
        }   // Sollte immer 3 sein
        for (var i = 0; i < 3; i++)
        {
          if (!punkte.TryGetValue(facet.Vertices[i].Punkt, out pmnummer))
          {
            pmnummer = punktnummer;
            punkte.Add(facet.Vertices[i].Punkt, punktnummer);
            punktnummer++;
          }
        }
      }

      nummer = punkte.Count;
    }
    /// <summary>
    /// Runs on the worker thread and returns true after a commit, including when WerteErstellt
    /// returns false or the current space is not writable and nothing is added.
    /// </summary>
    public bool FügeEinPolyFaceMeshes(ICollection<Facet> facets, ObjektID layerId)
    {
      bool punktweise = true;
      var db = HostApplicationServices.WorkingDatabase;
      using (var tr = db.TransactionManager.StartTransaction())
      {
        try
        {
          int anzahlPunkte = 0;
          GibPunktAnzahl(facets, out anzahlPunkte);

          // The point limit bounds how many vertices one mesh gets before a new one is started.
          int multiplikationsgrenze = 200000;  // Sehr groß, denn die fertige DWG ist sehr langsam beim Zoomen bei vielen verbundenen Dreiecken.
          if (punktweise)
          {
            // 32767 is short.MaxValue, the largest vertex number a FaceRecord can take through its
            // short parameters.
            multiplikationsgrenze = 32767;
          }
          List<Dictionary<Point3d, int>> punkteListe;
          List<List<int[]>> seitenListe;
          if (WerteErstellt(facets, multiplikationsgrenze, out punkteListe, out seitenListe))
          {
            var bereich = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

            // Example: 10,000 points and 20,000 facets give (10000 + 10000) / 100 = 200, so every
            // 200th item reports 1 percent.
            int anzahlTakte = (anzahlPunkte + facets.Count / 2) / 100;
            var multiplikatorProzent = 1;
            if (anzahlTakte < 1)
            {
              // Example: 50 points and 60 facets give 80 / 100 = 0, so the step becomes 80 / 2 =
              // 40 items worth 50 percent each.
              anzahlTakte = (anzahlPunkte + facets.Count / 2) / 2;
              multiplikatorProzent = 50;
            }

            if (bereich != null && bereich.IsWriteEnabled)
            {
              // Each chunk becomes its own mesh, so a model above the limit ends up as several
              // adjacent meshes.
              for (var schicht = 0; schicht < punkteListe.Count; schicht++)
              {
                var punkte = punkteListe[schicht];
                var seiten = seitenListe[schicht];

                if (punktweise)
                {
                  FügePunktWeise(tr, bereich, layerId, punkte, seiten, anzahlTakte, multiplikatorProzent);
                }
                else
                {
                  FügeMitTMatrix(tr, bereich, layerId, punkte, seiten, anzahlTakte);
                }
                // Each finished chunk adds a further 50 to the progress value.
                bw.ReportProgress(50);
              }
            }
          }

          tr.Commit();
          return true;
        }
        catch (Exception ex)
        {
          Fehler.Info(ex, true);

          tr.Abort();
        }
      }
      // Only reached after an exception, so the caller sees false.
      return false;
    }
    /// <summary>
    /// Splits the facets into chunks whose vertex numbers start at 1 and stay at or below the
    /// limit; punkteanzahl always holds the next free number in the current chunk.
    /// </summary>
    private bool WerteErstellt(ICollection<Facet> seitenliste, int multiplikationsgrenze, out List<Dictionary<Point3d, int>> punkteListe, out List<List<int[]>> seitenListe)
    {
      var rv = true;
      punkteListe = new List<Dictionary<Point3d, int>>();
      seitenListe = new List<List<int[]>>();
      punkteListe.Add(new Dictionary<Point3d, int>());
      seitenListe.Add(new List<int[]>());
      var seite = new int[3];
      List<int[]> seitenroot;
      Dictionary<Point3d, int> punkteroot;
      int punkteanzahl = 1;
      var nummer = 0;

      foreach (var facet in seitenliste)
      {
        // Trace with limit 32767: a facet still starts in the chunk while punkteanzahl is at most
        // 32765, so at most 32764 points exist, and its up to three new points get 32765 to 32767.
        if (punkteanzahl > multiplikationsgrenze - 2)
        {
          seitenListe.Add(new List<int[]>());
          punkteListe.Add(new Dictionary<Point3d, int>());
          // Numbering restarts at 1, and points already used in the previous chunk are added again
          // with new numbers.
          punkteanzahl = 1;
        }
        seitenroot = seitenListe.Last();
        punkteroot = punkteListe.Last();

        if (facet.Vertices.Count != 3) Fehler.Info("return 36ff87fd556000");   // Sollte immer 3 sein
        for (var i = 0; i < 3; i++)
        {
          if (!punkteroot.TryGetValue(facet.Vertices[i].Punkt, out nummer))
          {
            nummer = punkteanzahl;
            punkteroot.Add(facet.Vertices[i].Punkt, punkteanzahl);
            punkteanzahl++;
          }

          seite[i] = nummer;
        }

        // A fresh array is stored because seite is reused for every facet and would otherwise make
        // all triples share one array.
        seitenroot.Add(new[] { seite[0], seite[1], seite[2] });
      }

      if (punkteListe.Count != seitenListe.Count)
      {
        Fehler.Info("return c206037fe2000");
        rv = false;
      }

      return rv;
    }
    /// <summary>
    /// Vertices are appended in the dictionary's key enumeration order, and face records refer to
    /// them by those positions, so that order has to match the stored numbers.
    /// </summary>
    private bool FügePunktWeise(Transaction tr, BlockTableRecord bereich, ObjektID layerId, Dictionary<Point3d, int> punkteroot, List<int[]> seitenroot, int anzahlTakte, int multiplikatorProzent)
    {
      using (var pm = new PolyFaceMesh())
      {
        int mitzaehler = 0;
        // The mesh is added to the space and the transaction before any vertex, since vertices can
        // only be appended to a database-resident PolyFaceMesh.
        bereich.AppendEntity(pm);
        tr.AddNewlyCreatedDBObject(pm, true);
        foreach (var punkt in punkteroot.Keys)
        {
          PolyFaceMeshVertex pmv = new PolyFaceMeshVertex(new Point3d(
            punkt.X,
            punkt.Y,
            punkt.Z));
          pm.AppendVertex(pmv);
          pm.LayerId = layerId.GibObjectID();
          tr.AddNewlyCreatedDBObject(pmv, true);
          mitzaehler++;

          // mitzaehler counts vertices and faces together; every anzahlTakte-th item reports
          // multiplikatorProzent.
          if (mitzaehler % anzahlTakte == 0)
          {
            bw.ReportProgress(multiplikatorProzent);
          }
        }
        // Faces report half as often as vertices, matching the facets/2 weight used when
        // anzahlTakte was computed.
        anzahlTakte *= 2;
        foreach (var pts in seitenroot)
        {
          // The fourth index 0 leaves the face with three corners; the short casts stay in range
          // because WerteErstellt keeps every number at or below the limit.
          FaceRecord dreieck = new FaceRecord((short)pts[0], (short)pts[1], (short)pts[2], 0);
          pm.AppendFaceRecord(dreieck);
          tr.AddNewlyCreatedDBObject(dreieck, true);
          mitzaehler++;

          if (mitzaehler % anzahlTakte == 0)
          {
            bw.ReportProgress(multiplikatorProzent);
          }
        }
      }
      return true;
    }
    private void FügeMitTMatrix(Transaction tr, BlockTableRecord bereich, ObjektID layerId, Dictionary<Point3d, int> punkte, List<int[]> seiten, int anzahlTakteMitGrenzteilern)
    {
      var vtc = new Point3dCollection();
      var ic = new Int32Collection();

      vtc.Add(new Point3d(0, 0, 0));  // 0
      vtc.Add(new Point3d(10, 0, 0));  // 1
      vtc.Add(new Point3d(0, 10, 0));  // 2

      ic.Add(3);
      ic.Add(1);
      ic.Add(2);
      ic.Add(3);

      var sm = new SubDMesh();
      sm.SetDatabaseDefaults();
      sm.SetSubDMesh(vtc, ic, 0);
      bereich.AppendEntity(sm);
      tr.AddNewlyCreatedDBObject(sm, true);
    }
  }
}
