/*
 * A non-exclusive mode that reacts only to Escape. It converts the key code to a WPF Key, passes
 * it to TasteGedrücktEreignis subscribers, marks the key as handled and ends itself. Other keys
 * are left unhandled, and activation and deactivation do nothing.
 */
using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Ansicht;
using System.Windows.Forms;
using System.Windows.Input;


namespace Sollavex.CAD.EngineDWG.Modus
{
    internal class CADBefehlDauereingabe : ModusBasis
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CADBefehlDauereingabe()
        {
            ModusTyp = ModusTyp.CADBefehlDauereingabe;
            ModusArt = ModusArt.Nichtexklusiv;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void BeiAktivierung()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void BeiDeaktivierung()
        {
        }

        public event TasteGedrücktEvent TasteGedrücktEreignis;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaiseTasteGedrückt(Key key)
        {
            if (TasteGedrücktEreignis != null)
            {
                TasteGedrücktEreignis(key);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            var key = e.KeyCode;
            if (key == Keys.Escape)
            {
                if (TasteGedrücktEreignis != null)
                {
                    // WinForms key codes are Win32 virtual-key codes, so KeyFromVirtualKey maps
                    // Escape to Key.Escape.
                    var pressedKey = KeyInterop.KeyFromVirtualKey((int) e.KeyCode);
                    TasteGedrücktEreignis(pressedKey);
                }

                e.Handled = true;
                // Subscribers are notified before the mode is ended.
                BeendeModus();
            }
        }
    }
}
