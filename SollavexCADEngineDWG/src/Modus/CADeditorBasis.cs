/*
 * Gives editor modes static access to the CAD editor form held by the CADengineService singleton,
 * plus a check that the form exists and is initialised.
 */
using Sollavex.Gemeinsam.Logbuch;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Modus
{
    public class CADeditorBasis
    {
        internal static CADeditorForm CADeditorForm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CADengineService.GibSingleton().CADeditorForm;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IstCADeditorInitialisiert()
        {
            // The null check comes first, so a missing form counts as uninitialised.
            return CADeditorForm != null && CADeditorForm.IstInitialisiert;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CADeditorBasis()
        {
        }
    }
}
