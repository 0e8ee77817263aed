/*
 * Tracks an interactive orbit drag on a graphics view. Init must run first: it stores the view's
 * camera at drag start and finds the start point's mode by testing it against the same ring and
 * handles OrbitCtrl draws, sized here from the view's field. SetValue is then called with each new
 * pointer position and either orbits the view by angles from the incremental movement or rolls the
 * camera about its view direction. Reset drops the view, which makes later SetValue calls do
 * nothing until the next Init.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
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
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
   partial class OrbitTracker
   {
      OrbitMode modus;
      Teigha.GraphicsSystem.View view;

      /// <summary>
      /// Mitte is the drag start in eye coordinates with Z set to 0; ZMin, Tartet and Oben keep the
      /// camera position, target and up vector from drag start.
      /// </summary>
      Point3d Mitte;
      Point3d ZMin;
      Point3d Tartet;
      Vector3d Oben;
      double radius;
      /// <summary>
      /// Last pointer position in eye coordinates, advanced on each GetOrbitAngles call so orbit
      /// angles are incremental.
      /// </summary>
      Point3d last;
      /// <summary>
      /// Center of the view extents in world coordinates; it is the pivot for the roll mode.
      /// </summary>
      Point3d Center;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Init(Teigha.GraphicsSystem.View pView, Point3d pt)
      {
         view = pView;
         ZMin = view.Position;

         Tartet = view.Target;
         Oben = view.UpVector;

         Oben.CrossProduct(Tartet - ZMin).GetNormal();

         var viewMat = view.ViewingMatrix;
         last = viewMat * pt;

         Mitte = viewMat * pt;
         Mitte = new Point3d(Mitte.X, Mitte.Y, 0);

         viewMat = viewMat.Inverse();

         Point2d ptMin2D, ptMax2D;
         // Field bounds in eye coordinates give a diagonal of (FieldWidth, FieldHeight), so the
         // ring matches OrbitCtrl's: radius max/4 around the field center.
         GetViewBounds(out ptMin2D, out ptMax2D);
         var ptMin3D = new Point3d(ptMin2D.X, ptMin2D.Y, 0);
         var diagonal = new Vector3d(ptMax2D.X - ptMin2D.X, ptMax2D.Y - ptMin2D.Y, 0);
         double ringRadius = Math.Max(diagonal.X, diagonal.Y) / 4;
         ptMin3D = ptMin3D + (diagonal / 2);
         // Scale for angles: dragging one radius (half the larger field side) turns by pi.
         radius = 2 * ringRadius;

         double handleRadiusSqrd;
         // Equals (ringRadius/20) squared, the handle circle radius drawn by OrbitCtrl; with
         // ringRadius 200 the start point must lie within 10 units of a handle center.
         handleRadiusSqrd = ringRadius * ringRadius / 400; // 20 : 400, .LengthSqrd

         diagonal = new Vector3d(ptMin3D.X - Mitte.X, ptMin3D.Y - Mitte.Y + ringRadius, ptMin3D.Z - Mitte.Z);
         // Tests run top handle, bottom handle, right handle, left handle, then ring interior; the
         // first hit decides the mode.
         if (diagonal.LengthSqrd <= handleRadiusSqrd)
         {
            modus = OrbitMode.Diagonale;
         }
         else
         {
            diagonal = new Vector3d(ptMin3D.X - Mitte.X, ptMin3D.Y - Mitte.Y - ringRadius, ptMin3D.Z - Mitte.Z);
            if (diagonal.LengthSqrd <= handleRadiusSqrd)
            {
               modus = OrbitMode.Diagonale;
            }
            else
            {
               diagonal = new Vector3d(ptMin3D.X - Mitte.X + ringRadius, ptMin3D.Y - Mitte.Y, ptMin3D.Z - Mitte.Z);
               if (diagonal.LengthSqrd <= handleRadiusSqrd)
               {
                  modus = OrbitMode.Rand;
               }
               else
               {
                  diagonal = new Vector3d(ptMin3D.X - Mitte.X - ringRadius, ptMin3D.Y - Mitte.Y, ptMin3D.Z - Mitte.Z);
                  if (diagonal.LengthSqrd <= handleRadiusSqrd)
                  {
                     modus = OrbitMode.Rand;
                  }
                  else
                  {
                     diagonal = new Vector3d(ptMin3D.X - Mitte.X, ptMin3D.Y - Mitte.Y, ptMin3D.Z - Mitte.Z);
                     // Inside the ring (no handle hit) orbits freely; outside the ring selects the
                     // roll mode.
                     modus = (diagonal.LengthSqrd <= ringRadius * ringRadius) ? OrbitMode.Kugel : OrbitMode.Konusinnere;
                  }
               }
            }
         }

         using (var viewPE = new AbstractViewPE(pView))
         {
            var extents = new BoundBlock3d();
            viewPE.GetViewExtents(extents);
            var maximumPoint = extents.GetMaximumPoint();
            var minimumPoint = extents.GetMinimumPoint();
            // Midpoint of the extents' min and max; the extents are in eye space, so the inverse
            // viewing matrix brings it back to world coordinates.
            var point3D2 = (maximumPoint + minimumPoint.GetAsVector()) / 2.0;
            Center = new Point3d(point3D2.X, point3D2.Y, point3D2.Z);
            Center = Center.TransformBy(viewMat);
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Reset()
      {
         view = null;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      void GetOrbitAngles(Point3d point, out double angleX, out double angleY)
      {
         Point3d point3D = view.ViewingMatrix * point;
         angleX = last.Y - point3D.Y;
         angleY = point3D.X - last.X;
         last = point3D;

         // Example: FieldWidth 100, FieldHeight 60 gives ringRadius 25 and radius 50, so a
         // horizontal move of 50 units yields angleY = pi.
         angleX = (angleX * Math.PI) / radius;
         angleY = (angleY * Math.PI) / radius;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      double GetRotationAngle(Point3d p)
      {
         var point3D = view.ViewingMatrix * p;
         var point3D2 = view.ViewingMatrix * Center;
         point3D = new Point3d(point3D.X, point3D.Y, 0);
         point3D2 = new Point3d(point3D2.X, point3D2.Y, 0.0);
         var vector3d = point3D - point3D2;
         // Signed angle about Z between the start direction and the current direction, both seen
         // from Center in flattened eye coordinates; it is measured from the drag start, not the
         // previous call.
         return (Mitte - point3D2).GetAngleTo(vector3d, Vector3d.ZAxis);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      void GetViewBounds(out Point2d ptMin, out Point2d ptMax)
      {
         var mitte = view.ViewingMatrix * view.Target;

         var w = view.FieldWidth / 2;
         var h = view.FieldHeight / 2;

         ptMin = new Point2d(mitte.X - w, mitte.Y - h);
         ptMax = new Point2d(mitte.X + w, mitte.Y + h);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void SetValue(Point3d value)
      {
         if (null != view)
         {
            if (OrbitMode.Konusinnere == modus)
            {
               // Rotates the drag-start camera about its own view direction through Center, so
               // each call applies the total angle since Init to the stored start state.
               var matrix = Matrix3d.Rotation(GetRotationAngle(value), (Tartet - ZMin), Center);

               var ort1T = matrix * ZMin;
               var ort2T = matrix * Tartet;
               var vect = ort1T - ort2T;
               vect = vect.GetNormal();
               // The new eye position keeps the start distance between eye and target, so only
               // orientation changes; field size and projection type stay as they are.
               vect *= ZMin.DistanceTo(Tartet);
               var ort1 = ort2T + vect;

               view.SetView(ort1, ort2T, matrix * Oben,
                  view.FieldWidth, view.FieldHeight,
                  view.IsPerspective ? Projection.Perspective : Projection.Parallel);
            }
            else
            {
               double angleX, angleY;
               // Each axis turn comes from the movement since the previous call; top/bottom
               // handles turn about one axis only, side handles about the other, and the ring
               // interior about both.
               GetOrbitAngles(value, out angleX, out angleY);

               switch (modus)
               {
                  case OrbitMode.Diagonale:
                     view.Orbit(angleX, 0);
                     break;

                  case OrbitMode.Konusinnere:
                     break;

                  case OrbitMode.Kugel:
                     view.Orbit(angleX, angleY);
                     break;

                  case OrbitMode.Rand:
                     view.Orbit(0, angleY);
                     break;
               }
            }
         }
      }
   }
}
