/*
 * Collects the ObjectIds of selected drawables into a collection supplied by the caller. For each
 * selected drawable it climbs to the element directly below the root of its path. When that root's
 * id equals the id given to the constructor, it marks the element to be skipped. It then records
 * the element's id once, leaving out xrefs.
 */
using System;
using System.Linq;
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;

namespace Sollavex.CAD.EngineDWG.Auswahl
{
    /// <summary>
    /// Sammler der Workingdatabase in SelectionCollection für die Ausgewählten Dwg-Elemente
    /// </summary>
    internal class SelectionReaktorCollection : SelectionReactor
    {
        /// <summary>
        /// The collection passed to the constructor, which Selected fills in place; each id appears
        /// in it at most once.
        /// </summary>
        private readonly ObjectIdCollection m_Ids;
        /// <summary>
        /// Its OldIdPtr is compared with the PersistId of the root drawable, and only elements
        /// below that root are collected.
        /// </summary>
        private ObjectId m_overruled;

        /// <summary>
        /// Die Daten der Auswahl in Obectid sammeln
        /// </summary>
        public SelectionReaktorCollection(ObjectIdCollection s, ObjectId id)
        {
            m_overruled = id;
            m_Ids = s;
        }

        /// <summary>
        /// Alle Zustände eines Selektierten Objekts erfassen
        /// </summary>
        /// <param name="pDrawableDesc"></param>
        public override bool Selected(DrawableDesc pDrawableDesc)
        {
            DrawableDesc nextDesc = pDrawableDesc;
            if (nextDesc.Parent != null)
            {
                // Stops at the element whose parent is the root. For example, with the chain leaf
                // → block → root, the loop moves once, so nextDesc ends as block.
                while (((DrawableDesc)nextDesc.Parent).Parent != null)
                    nextDesc = (DrawableDesc)nextDesc.Parent;
                if (nextDesc.PersistId != IntPtr.Zero)
                {
                    // Elements under any other root are ignored, but true is still returned for
                    // them.
                    if ((IntPtr)((DrawableDesc)nextDesc.Parent).PersistId == m_overruled.OldIdPtr)
                    {
                        nextDesc.MarkedToSkip = true;
                        ObjectId clone = new ObjectId(nextDesc.PersistId);
                        if (!Xref.IstXref(ObjektID.Gib(clone)))
                        {
                            // The Contains check keeps the collection free of duplicates when the
                            // same element is reported more than once.
                            if (!m_Ids.Contains(clone))
                                m_Ids.Add(clone);
                        }
                    }
                }
                // True whenever the drawable has a parent, whether or not an id was added; a
                // drawable without a parent yields false.
                return true;
            }
            else
                return false;
        }

        public override SelectionReactorResult Selected(PathNode pthNode, Teigha.GraphicsInterface.Viewport viewInfo)
        {
            // Path-node selection is left to the default handling by reporting kNotImplemented.
            return SelectionReactorResult.kNotImplemented;
        }
    }
}
