/*
 * Implements the grip manager so that no grips are handled at all. Every override has an empty
 * body, except the two start methods, which just return true. As a result, initializing, updating,
 * deleting, moving and editing grips never change any state or draw anything.
 */
using Teigha.GraphicsSystem;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Runtime;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    /// <summary>
    /// Diese GriffManager kümmert sich um keine Griffe
    /// </summary>
    class GripManagerNicht : GripManagerBasis
    {
        public override void Init(LayoutHelperDevice pDevice, Model gsModule, Database pDb)
        {
            //tue nichts
        }

        protected override void AktualisiereGriffe(ObjectIdCollection objectIds)
        {
            //Tue nix
        }

        protected override void LöscheGriffe(Entity ent, ObjectId id, bool bFireDone)
        {
            //Tue nix
        }

        /// <summary>
        /// Returns true without preparing a move, so the update, end and abort calls that follow
        /// also do nothing.
        /// </summary>
        public override bool VerschiebeAlleStart(int x, int y)
        {
            return true;
        }

        public override void VerschiebeAlleUpdate(int x, int y)
        {
            //Tue nix
        }

        public override void VerschiebeAlleEnde(int x, int y)
        {
            //Tue nix
        }




        public override void VerschiebeAlleAbbruch()
        {
            //Tue nix
        }

        /// <summary>
        /// Returns true without choosing a grip, so the following grip edit calls have no effect.
        /// </summary>
        public override bool BearbeiteGriffStart(int x, int y)
        {
            return true;
        }

        public override void BearbeiteGriffUpdate(int x, int y)
        {
            //Tue nix
        }

        public override void BearbeiteGriffEnde(int x, int y)
        {
            //Tue nix
        }

        /// <summary>
        /// This overload takes world coordinates, and like the others it ignores its input.
        /// </summary>
        public override void BearbeiteGriffEnde(double x, double y, double z)
        {
            //Tue nix
        }

        public override void BearbeiteGriffAbbruch()
        {
            //Tue nix
        }

        /// <summary>
        /// No grips are stored, so there is nothing to deselect.
        /// </summary>
        public override void DeselektiereAlleGriffeAußer(GriffInfo griffInfo)
        {
            //Tue nix
        }
    }
}
