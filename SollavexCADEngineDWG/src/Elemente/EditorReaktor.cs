/*
 * Creates its own Editor in the constructor and tracks whether this instance is registered with it
 * as a reactor. Registration happens in the constructor when autoInitAndRelease is true, or later
 * through Attach, and Detach undoes it. The finalizer calls Detach, so an instance that is still
 * registered removes itself when it is collected. The remaining virtual methods are editor event
 * callbacks with empty or local-only bodies, which derived classes can override.
 */
using Teigha.DatabaseServices;
using Sollavex.CAD.EngineDWG.Xrecordly;
using Sollavex.CAD.EngineDWG.Elemente.Reinigen;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.Gemeinsam.Allgemein.Dummy;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    class EditorReaktor
    {
        private Editor mReaktorziel;
        /// <summary>
        /// True while this instance is registered with mReaktorziel. Attach and Detach check it so
        /// that each registration gets exactly one addReactor and one removeReactor.
        /// </summary>
        private bool mObReaktorInBetrieb;
        private bool mObModifikationImLaufe;

        public EditorReaktor(bool autoInitAndRelease)
        {
            mReaktorziel = new Editor();
            mObReaktorInBetrieb = autoInitAndRelease;
            if (autoInitAndRelease)
            {
                if (mReaktorziel != null)
                {
                    mReaktorziel.addReactor(this);
                }
                else
                {
                    mObReaktorInBetrieb = false;
                }
            }
            mObModifikationImLaufe = false;
        }

        ~EditorReaktor()
        {
            // The flag check inside Detach makes this do nothing when the instance was never
            // attached or was already detached.
            Detach();
        }

        public virtual void Attach()
        {
            // Detaching first means that calling Attach on an instance that is already attached
            // removes the registration and adds it again, rather than registering it twice.
            Detach();
            if (!mObReaktorInBetrieb && mReaktorziel != null)
            {
                mReaktorziel.addReactor(this);
                mObReaktorInBetrieb = true;
            }
        }

        public virtual void Detach()
        {
            if (mObReaktorInBetrieb && mReaktorziel != null)
            {
                mReaktorziel.removeReactor(this);
                mObReaktorInBetrieb = false;
            }
        }

        public virtual Editor Subject()
        {
            return mReaktorziel;
        }

        public virtual bool IsAttached()
        {
            return mObReaktorInBetrieb;
        }

        public virtual void PickfirstModified()
        {
            XrecordMenge xrecordMenge = new XrecordMenge();
            XrecordFlaeche xrecordFlaeche = new XrecordFlaeche();

            Selektion selektion = new Selektion();
        }

        public virtual void DwgViewResized(long hwndDwgView)
        {
        }

        public virtual void CommandEnded(string cmdStr)
        {
        }

        public virtual void CommandWillStart(string cmdStr)
        {
        }

        public virtual void CommandCancelled(string cmdStr)
        {
        }

        public virtual void CommandFailed(string cmdStr)
        {
        }

        public virtual void BeginDeepClone(ref Database pTo, ref IdMapping idMapping)
        {
        }

        public virtual void EndDeepClone(ref IdMapping idMapping)
        {
        }

        public virtual void BeginInsert(ref Database pTo, string pBlockName, ref Database pFrom)
        {
        }
    }
}
