using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Sollavex.Gemeinsam.Logbuch;

using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

#if ARX_APP

using Application = Intellicad.Haeb.Application;

#elif _ZWCAD

using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

#elif _AC

#else

#endif

namespace Sollavex.CAD.EngineDWG.Elemente
{
  public class Linie : Objekt
  {
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public Linie( ObjektID objektID ) : base( objektID )
    {
    }

    private Punkt einfügePunkt;

    public Punkt EinfügePunkt
    {
      [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
      get
      {
        using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
        {
          try
          {
            if ( myT.GetObject( ObjektID.GibObjectID(), OpenMode.ForRead ) is Line line )
            {
              if ( line != null && line.IsReadEnabled )
              {
                einfügePunkt = Punkt.GibPunkt( line.StartPoint );
              }
            }

            myT.Commit();
          }
          catch ( Exception ex )
          {
            Fehler.Info( "Fehler 2020-08-26_18:23", ex );
            myT.Abort();
          }
        }

        return einfügePunkt;
      }

      [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
      set
      {
        if ( value != einfügePunkt )
        {
          using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
          {
            try
            {
              if ( myT.GetObject( ObjektID.GibObjectID(), OpenMode.ForWrite ) is Line line )
              {
                if ( line != null && line.IsWriteEnabled )
                {
                  einfügePunkt = value;
                  line.StartPoint = einfügePunkt.GibPoint3d();
                }
              }

              myT.Commit();
            }
            catch ( Exception ex )
            {
              Fehler.Info( "Fehler 2020-08-26_18:22", ex );
              myT.Abort();
            }
          }
        }
      }
    }

    public bool Ist
    {
      [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
      get
      {
        return IstLinie( ObjektID );
      }
    }

    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public static bool IstLinie( ObjektID linieID )
    {
      bool _return = false;

      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        try
        {
          DBObject _ = myT.GetObject( linieID.GibObjectID(), OpenMode.ForRead );

          if ( _ != null && _.IsReadEnabled )
          {
            _return = _ is Line;
          }

          myT.Commit();
        }
        catch ( Exception ex )
        {
          Fehler.Info( "Fehler 2020-08-26_18:24", ex );
          myT.Abort();
        }
      }

      return _return;
    }

    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public static Punkt GibEinfügePunkt( ObjektID elementID )
    {
      Punkt _return = new Punkt( 0, 0, 0 );

      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        try
        {
          if ( myT.GetObject( elementID.GibObjectID(), OpenMode.ForRead ) is Line line )
          {
            if ( line != null && line.IsReadEnabled )
            {
              _return = Punkt.GibPunkt( line.StartPoint );
            }
          }

          myT.Commit();
        }
        catch ( Exception ex )
        {
          Fehler.Info( "Fehler 2020-08-26_18:18", ex );
          myT.Abort();
        }
      }

      return _return;
    }

    /// <summary>
    ///   Punkte dieser Linie ermitteln.
    /// </summary>
    /// <returns>Punkte</returns>
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public List<Punkt> GibPunkte()
    {
      List< Punkt > _return = new List<Punkt>();

      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        try
        {
          if ( myT.GetObject( ObjektID.GibObjectID(), OpenMode.ForRead ) is Line line )
          {
            if ( line != null && line.IsReadEnabled )
            {
              _return.Add( Punkt.GibPunkt( line.StartPoint ) );
              _return.Add( Punkt.GibPunkt( line.EndPoint ) );
            }
          }

          myT.Commit();
        }
        catch ( Exception ex )
        {
          Fehler.Info( "Fehler 2020-08-26_18:16", ex );
          myT.Abort();
        }
      }

      return _return;
    }

    /// <summary>
    ///   Punkte einer Linie ermitteln
    /// </summary>
    /// <param name="elementID">zu findende Linie</param>
    /// <returns>Punkte</returns>
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public static List<Punkt> GibPunkte( ObjektID elementID )
    {
      List<Punkt> _return = new List<Punkt>();

      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        try
        {
          if ( myT.GetObject( elementID.GibObjectID(), OpenMode.ForRead ) is Line line )
          {
            if ( line != null && line.IsReadEnabled )
            {
              _return.Add( Punkt.GibPunkt( line.StartPoint ) );
              _return.Add( Punkt.GibPunkt( line.EndPoint   ) );
            }
          }

          myT.Commit();
        }
        catch ( Exception ex )
        {
          Fehler.Info( "Fehler 2020-08-26_18:15", ex );
          myT.Abort();
        }
      }

      return _return;
    }

    /// <summary>
    ///   Linie einfügen
    /// </summary>
    /// <param name="punkt1"></param>
    /// <param name="punkt2"></param>
    /// <param name="layerId"></param>
    /// <param name="farbe"></param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public static ObjektID FügeEin( Punkt punkt1, Punkt punkt2, ObjektID layerId, Eigenschaften.Farbe farbe )
    {
      ObjektID _return = null;

      Database myDb = HostApplicationServices.WorkingDatabase;

      using ( Transaction myT = myDb.TransactionManager.StartTransaction() )
      {
        try
        {
          Line line = new Line
          {
            StartPoint      = punkt1.GibPoint3d(),
            EndPoint        = punkt2.GibPoint3d(),
            LayerId         = layerId.GibObjectID(),
            Color           = farbe.GibColor(),
          };

          if ( myT.GetObject( myDb.CurrentSpaceId, OpenMode.ForWrite ) is BlockTableRecord myBlockTableRecord )
          {
            if ( myBlockTableRecord != null && myBlockTableRecord.IsWriteEnabled )
            {
              myBlockTableRecord.AppendEntity( line );

              myT.AddNewlyCreatedDBObject( line, true );

              _return = ObjektID.Gib( line.Id );
            }
          }

          myT.Commit();

          Zeichnung.AktualisiereMinimal();
        }
        catch ( Exception ex )
        {
          Fehler.Info( ex );
          myT.Abort();
        }
      }

      return _return;
    }

    /// <summary>
    ///   Linie einfügen
    /// </summary>
    /// <param name="punkt1"></param>
    /// <param name="punkt2"></param>
    /// <param name="layerId"></param>
    /// <param name="farbe"></param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    internal static ObjektID FügeEin( Punkt punkt1, Punkt punkt2, ObjektID layerId, Eigenschaften.Farbe farbe, LineWeight linienstärke, ObjektID linientypId )
    {
      ObjektID _return = null;

      Database myDb = HostApplicationServices.WorkingDatabase;

      using ( Transaction myT = myDb.TransactionManager.StartTransaction() )
      {
        try
        {
          Line line = new Line
          {
            StartPoint      = punkt1.GibPoint3d(),
            EndPoint        = punkt2.GibPoint3d(),
            LayerId         = layerId.GibObjectID(),
            Color           = farbe.GibColor(),
            LineWeight      = linienstärke,
            LinetypeId      = linientypId.GibObjectID()
          };

          if ( myT.GetObject( myDb.CurrentSpaceId, OpenMode.ForWrite ) is BlockTableRecord myBlockTableRecord )
          {
            if ( myBlockTableRecord != null && myBlockTableRecord.IsWriteEnabled )
            {
              myBlockTableRecord.AppendEntity( line );

              myT.AddNewlyCreatedDBObject( line, true );

              _return = ObjektID.Gib( line.Id );
            }
          }

          myT.Commit();

          Zeichnung.AktualisiereMinimal();
        }
        catch ( Exception ex )
        {
          Fehler.Info( ex );
          myT.Abort();
        }
      }

      return _return;
    }

    /// <summary>
    ///   Linie verschieben.
    /// </summary>
    /// <param name="elementID">Linie die zu bearbeiten ist.</param>
    /// <param name="einfügePunkt">Erster Punkt der Linie</param>
    /// <param name="endPunkt">Zweiter Punkt der Linie.</param>
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public static void Verschiebe( ObjektID elementID, Punkt einfügePunkt, Punkt endPunkt )
    {
      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        try
        {
          if ( myT.GetObject( elementID.GibObjectID(), OpenMode.ForWrite ) is Line line )
          {
            if ( line != null && line.IsWriteEnabled )
            {
              line.StartPoint = einfügePunkt.GibPoint3d();
              line.EndPoint   = endPunkt.GibPoint3d();
            }
          }

          myT.Commit();
        }
        catch ( Exception ex )
        {
          Fehler.Info( "Fehler 2020-08-26_18:15", ex );
          myT.Abort();
        }
      }
    }
  }
}
