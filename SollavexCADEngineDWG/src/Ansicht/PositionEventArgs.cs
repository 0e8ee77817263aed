/*
 * Event data carrying a three-dimensional position as separate X, Y and Z values, each settable
 * and starting at 0. Plain properties store the values with no validation or conversion.
 */
using System;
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
using Point = Teigha.Geometry.Point2d;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
   class PositionEventArgs : EventArgs
   {
      /// <summary>
      /// Backing fields start at 0, so a coordinate that is never set reads as 0.
      /// </summary>
      double _x = 0;
      double _y = 0;
      double _z = 0;


      public double X
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get { return _x; }
         [MethodImpl(MethodImplOptions.NoInlining)]
         set { _x = value; }
      }


      public double Y
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get { return _y; }
         [MethodImpl(MethodImplOptions.NoInlining)]
         set { _y = value; }
      }


      public double Z
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get { return _z; }
         [MethodImpl(MethodImplOptions.NoInlining)]
         set { _z = value; }
      }
   }
}
