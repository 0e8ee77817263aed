/*
 * Hosts the Windows Forms CAD editor in WPF and, after every layout pass, recomputes which part of
 * the host lies within a given Grid. ClipCADeditComponent runs a fixed chain: the grid's own
 * bounds, then the host's bounds transformed into grid coordinates, then their intersection, then
 * ClipIt. ClipIt turns the intersection into top-left and bottom-right corners relative to the top
 * of the grid rect. Each step signals failure with Rect.Empty, and exceptions are swallowed so
 * layout never stops on them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms.Integration;

namespace Sollavex.CAD.EngineDWG.WPF
{
    internal class CADwindowsFormsHostClipping : WindowsFormsHost
    {
        /// <summary>
        /// The grid whose bounds form the visible region; every rectangle here is expressed in its
        /// coordinate space.
        /// </summary>
        private Grid ZoomGrid;

        public CADwindowsFormsHostClipping(CADeditorForm parUserControl, Grid parGrid)
            : base()
        {
            ZoomGrid = parGrid;
            // The handler stays attached for the host's lifetime, so each layout pass repeats the
            // whole calculation.
            LayoutUpdated += new EventHandler(CADwindowsFormsHostClipping_LayoutUpdated);
        }

        private void CADwindowsFormsHostClipping_LayoutUpdated(object sender, EventArgs e)
        {
            // ClipChildren
            ClipCADeditComponent();
        }

        private void ClipCADeditComponent()
        {
            // A Rect.Empty from any step stops the chain before ClipIt; the empty catch keeps
            // exceptions out of the layout pass.
            try
            {
                Rect ScrollRect = GetScrollViewRect();
                if (!ScrollRect.IsEmpty)
                {
                    Rect ControlTransformRect = TransformExtends();
                    if (!ControlTransformRect.IsEmpty)
                    {
                        Rect IntersectRect = CalculateIntersection(ScrollRect, ControlTransformRect);
                        if (!IntersectRect.IsEmpty)
                        {
                            ClipIt(IntersectRect, ScrollRect);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public Rect GetScrollViewRect()
        {
            Rect ScrollRect = Rect.Empty;
            // As in TransformExtends, Location carries the size (the grid's Width and Height) and
            // Size the origin (0,0); a 400x300 grid gives the input rect (0,0,400,300), and any
            // exception yields Rect.Empty.
            Point Location = new Point(ZoomGrid.Width, ZoomGrid.Height);
            Point Size = new Point(0F, 0F);
            try
            {
                GeneralTransform converter = ZoomGrid.TransformToAncestor(ZoomGrid);

                // Convert into the coordinate space of the grid
                ScrollRect = converter != null ? converter.TransformBounds(
                    new Rect(Size.X, Size.Y, Location.X, Location.Y)) : Rect.Empty;
            }
            catch (Exception )
            {
                ScrollRect = Rect.Empty;
            }
            return ScrollRect;
        }

        public Rect TransformExtends()
        {
            Rect ControlTransformRect;
            Point Location = new Point(RenderSize.Width, RenderSize.Height);
            // Despite the names, Size is the rectangle's origin, taken from Padding.Left and
            // Padding.Top, and Location is its size.
            Point Size = new Point(Padding.Left, Padding.Top);

            try
            {
                // Beginn der Suche im Hinblich auf das Originialfenster
                if (ZoomGrid.FindCommonVisualAncestor(this) is Visual)
                {
                    GeneralTransform converter = this.TransformToAncestor(ZoomGrid);

                    // Convert into the coordinate space of the grid
                    ControlTransformRect = converter != null ? converter.TransformBounds(
                        new Rect(Size.X, Size.Y, Location.X, Location.Y)) : Rect.Empty;
                }
                else
                {
                    ControlTransformRect = Rect.Empty;
                }
            }
            catch (InvalidOperationException )
            {
                ControlTransformRect = Rect.Empty;
            }
            catch (Exception)
            {
                ControlTransformRect = Rect.Empty;
            }
            return ControlTransformRect;
        }

        public Rect CalculateIntersection(Rect parScrollRect, Rect parControlTransformRect)
        {
            var IntersectRect = Rect.Intersect(parScrollRect, parControlTransformRect);
            // Rect.Intersect gives Rect.Empty for non-overlapping rects, e.g. grid (0,0,100,100)
            // and host (150,0,50,50); this becomes (0,0,0,0), which is not IsEmpty, so
            // ClipCADeditComponent still calls ClipIt with it.
            if (IntersectRect.IsEmpty)
            {
                IntersectRect = new Rect(0.0, 0.0, 0.0, 0.0);
            }
            return IntersectRect;
        }

        public void ClipIt(Rect parIntersectRect, Rect parScrollRect)
        {
            Point ptClipTopLeft;
            Point ptClipBottomRight;
            double TopOfScrollWindow = parScrollRect.Top;

            try
            {

                // Define clip region (upper left)
                ptClipTopLeft = parIntersectRect.TopLeft;
                // Makes Y relative to the top of the grid rect and clamps it at 0; e.g. an
                // intersection top of 20 with a grid-rect top of 50 gives -30, clamped to 0.
                ptClipTopLeft.Y -= TopOfScrollWindow;
                if (ptClipTopLeft.Y < 0)
                    ptClipTopLeft.Y = 0;

                // Map to screen
                ZoomGrid.PointToScreen(ptClipTopLeft);

                // Define bottom right corner
                ptClipBottomRight = parIntersectRect.BottomRight;
                // Same offset and clamp for the lower corner; the X values of both corners are
                // left unchanged.
                ptClipBottomRight.Y -= TopOfScrollWindow;
                if (ptClipBottomRight.Y < 0)
                    ptClipBottomRight.Y = 0;

                // Map to screen
                ZoomGrid.PointToScreen(ptClipBottomRight);

            }
            catch (Exception)
            {
                // Ignorieren, da wir kein Control blockieren wollen!
            }
        }
    }
}
