using System;

using Sollavex.Gemeinsam.Logbuch;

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
  public partial class Text : Objekt
  {
    private Punkt einfügePunkt;
    private double rotation;
    private double höhe;
    private string textText;
    private Eigenschaften.Schriftart textSchriftart;

    public Punkt EinfügePunkt
    {
      [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
      get
      {
        using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
        {
          try
          {
            if ( myT.GetObject( ObjektID.GibObjectID(), OpenMode.ForRead ) is DBText text )
            {
              if ( text != null && text.IsReadEnabled )
              {
                einfügePunkt = Punkt.GibPunkt( text.Position );
              }
            }
          }
          catch ( Exception ex )
          {
            Fehler.Info( "Fehler 2020-08-26_13:08", ex );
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
              if ( myT.GetObject( ObjektID.GibObjectID(), OpenMode.ForWrite ) is DBText text )
              {
                if ( text != null && text.IsWriteEnabled )
                {
                  einfügePunkt = value;
                  text.Position = einfügePunkt.GibPoint3d();
                }
              }

              myT.Commit();
            }
            catch ( Exception ex )
            {
              Fehler.Info( "Fehler 2020-08-26_13:09", ex );
              myT.Abort();
            }
          }
        }
      }
    }

    public double Rotation
    {
      [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
      get
      {
        return GibRotation();
      }

      [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
      set
      {
        SetzeRotation( value );
      }
    }

    /// <summary>
    /// Liest einen Wert des Texts aus der Zeichnung; ohne Text bleibt der zuletzt gelesene.
    /// </summary>
    private T Lies<T>( Func<DBText, T> wert, T zuletzt )
    {
      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        if ( myT.GetObject( ObjektID.GibObjectID(), OpenMode.ForRead ) is DBText text )
          zuletzt = wert( text );
        myT.Commit();
      }
      return zuletzt;
    }

    private void Schreibe( Action<DBText> setze )
    {
      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        if ( myT.GetObject( ObjektID.GibObjectID(), OpenMode.ForWrite ) is DBText text )
          setze( text );
        myT.Commit();
      }
    }

    private double GibRotation() => rotation = Lies( t => t.Rotation, rotation );

    private void SetzeRotation( double wert ) => Schreibe( t => t.Rotation = rotation = wert );

    public double Größe { get => höhe = Lies( t => t.Height, höhe ); set => Schreibe( t => t.Height = höhe = value ); }

    public string Inhalt { get => textText = Lies( t => t.TextString, textText ); set => Schreibe( t => t.TextString = textText = value ); }

    public bool Ist
    {
      [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
      get
      {
        return IstText( ObjektID );
      }
    }

    public Eigenschaften.Schriftart SchriftArt
    {
      [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
      set
      {
        textSchriftart = value;

        using ( HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
        {
        }
      }
    }

    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public Text( ObjektID objektID ) : base( objektID )
    {
      rotation    = 0;
      textText    = "";
    }

    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public static bool IstText( ObjektID textId )
    {
      bool _return = false;

      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        try
        {
          DBObject _ = myT.GetObject( textId.GibObjectID(), OpenMode.ForRead );

          if ( _ != null && _.IsReadEnabled )
          {
            _return = _ is MText || _ is DBText;
          }

          myT.Commit();
        }
        catch ( Exception ex )
        {
          Fehler.Info( "Fehler 2020-08-19_09:28", ex );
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
          if ( myT.GetObject( elementID.GibObjectID(), OpenMode.ForRead ) is DBText text )
          {
            if ( text != null && text.IsReadEnabled )
            {
              _return = Punkt.GibPunkt( text.Position );
            }
          }

          myT.Commit();
        }
        catch ( Exception ex )
        {
          Fehler.Info( "Fehler 2020-08-19_11:20", ex );
          myT.Abort();
        }
      }

      return _return;
    }

    /// <summary>
    ///   Einen "einfachen" Text einfügen.
    /// </summary>
    /// <param name="text">Text</param>
    /// <param name="einfügePunkt">Einfügepunkt</param>
    /// <param name="größe">Zeichenhöhe</param>
    /// <param name="layerId">Layer</param>
    /// <param name="farbe">Zeichenfarbe</param>
    /// <returns></returns>
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public static ObjektID FügeEin( string text, Punkt einfügePunkt, Punkt punkt2, double größe, ObjektID layerId, Eigenschaften.Farbe farbe )
    {
      ObjektID _return = new ObjektID();

      Database myDb = HostApplicationServices.WorkingDatabase;

      using ( Transaction myT = myDb.TransactionManager.StartTransaction() )
      {
        try
        {
          Vector3d normal;

          using ( Teigha.GraphicsSystem.View view = CADengineService.GibSingleton().HelperDevice.ActiveView )
          {
            normal = (view.Position - view.Target).GetNormal();
          }

          DBText _ = new DBText
          {
            TextString = text,
            Position = einfügePunkt.GibPoint3d(),
            Height = größe,
            LayerId = layerId.GibObjectID(),
            Color = farbe.GibColor(),
            Normal = normal
          };

          if ( myT.GetObject( myDb.CurrentSpaceId, OpenMode.ForWrite ) is BlockTableRecord myBlockTableRecord )
          {
            if ( myBlockTableRecord != null && myBlockTableRecord.IsWriteEnabled )
            {
              myBlockTableRecord.AppendEntity( _ );

              myT.AddNewlyCreatedDBObject( _, true );

              _return = ObjektID.Gib( _.Id );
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
    ///   Text verschieben.
    /// </summary>
    /// <param name="elementID">Text, der zu verschieben ist.</param>
    /// <param name="einfügePunkt">Neuer Einfügepunkt.</param>
    [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
    public static void Verschiebe( ObjektID elementID, Punkt einfügePunkt )
    {
      using ( Transaction myT = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction() )
      {
        try
        {
          if ( myT.GetObject( elementID.GibObjectID(), OpenMode.ForWrite ) is DBText text )
          {
            if ( text != null && text.IsWriteEnabled )
            {
              text.Position = einfügePunkt.GibPoint3d();
            }
          }

          myT.Commit();
        }
        catch ( Exception ex )
        {
          Fehler.Info( "Fehler 2020-08-19_11:32", ex );
          myT.Abort();
        }
      }
    }
  }
}
