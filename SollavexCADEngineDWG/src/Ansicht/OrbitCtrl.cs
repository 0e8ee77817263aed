/*
 * Draws the orbit overlay as a transient drawable: a large green circle centered in the viewport
 * with four small handle circles on it at top, bottom, right and left. Add attaches it to a view
 * through one graphics model that is created lazily and reused. The circle sizes match the hit
 * tests in OrbitTracker, which decide the orbit mode from where the drag starts.
 */
using System;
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

using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
   class OrbitCtrl : DrawableImp
   {
      /// <summary>
      /// Created on the first Add from that view's device and reused for every later Add.
      /// </summary>
      Teigha.GraphicsSystem.Model model = null;

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected override int SubSetAttributes(DrawableTraits traits)
      {
         // The enum values are combined as integers via GetHashCode: the drawable counts as an
         // entity and is redrawn on regen.
         return AttributesFlags.DrawableIsAnEntity.GetHashCode() | AttributesFlags.DrawableRegenDraw.GetHashCode();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected override void SubViewportDraw(ViewportDraw vd)
      {
         using (Teigha.GraphicsInterface.Viewport viewport = vd.Viewport)
         {
            using (ViewportGeometry geo = vd.Geometry)
            {
               vd.SubEntityTraits.FillType = Teigha.GraphicsInterface.FillType.FillNever;
               vd.SubEntityTraits.Color = Color.FromRgb(0, 255, 0).ColorIndex;

               // Corners come in device coordinates; the pushed EyeToModelTransform lets circles
               // built from them appear at fixed screen positions.
               var extents = viewport.DeviceContextViewportCorners;
               var ptMinWC = new Point3d(extents.MinPoint.X, extents.MinPoint.Y, 0);

               geo.PushModelTransform(viewport.EyeToModelTransform);

               var diagonal = new Vector3d(extents.MaxPoint.X - ptMinWC.X, extents.MaxPoint.Y - ptMinWC.Y, 0);
               // Example: corners (0,0) to (800,600) give a diagonal of (800,600), a ring radius
               // of 800/4 = 200 and the center (400,300).
               double radius = Math.Max(diagonal.X, diagonal.Y) / 4;
               ptMinWC = ptMinWC + (diagonal / 2);

               geo.Circle(ptMinWC, radius, Vector3d.ZAxis);

               // Handles sit at the ring's four axis points with a radius of ring/20; in the
               // example they are at (400,500), (400,100), (600,300) and (200,300) with radius 10.
               geo.Circle(ptMinWC + new Vector3d(0, radius, 0), radius / 20, Vector3d.ZAxis);
               geo.Circle(ptMinWC + new Vector3d(0, -radius, 0), radius / 20, Vector3d.ZAxis);
               geo.Circle(ptMinWC + new Vector3d(radius, 0, 0), radius / 20, Vector3d.ZAxis);
               geo.Circle(ptMinWC + new Vector3d(-radius, 0, 0), radius / 20, Vector3d.ZAxis);

               geo.PopModelTransform();
            }
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Add(Teigha.GraphicsSystem.View pView)
      {
         if (null == model)
         {
            model = pView.Device.CreateModel();
            // Direct rendering draws the overlay in place without caching it with the scene.
            model.RenderType = RenderType.Direct;
         }
         pView.Add(this, model);
      }
   }
}
