/*
 * Five command classes, each derived from BefehlCAD, run one static view method of Ansicht.Ansicht
 * named after the class. Every FühreAus keeps the same order: FühreAusBeginn(false), then the view
 * call inside try, then FühreAusFertig. If the view call throws, a localized failure message goes
 * out through GibAus and the exception is passed to Fehler.Info, and execution still reaches
 * FühreAusFertig.
 */
using System;
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.Gemeinsam.WPF.Sprache;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Befehle {

	internal class Ansicht_Hinten : BefehlCAD {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FühreAus() {
			// FühreAusBeginn sits outside the try, so an exception from it is not caught here and
			// FühreAusFertig is skipped.
			this.FühreAusBeginn(false);

			try {
				Ansicht.Ansicht.Hinten();
			} catch (Exception ex) {
				// The catch does not rethrow, so the failure stops here and is reported only
				// through this message and Fehler.Info.
				base.GibAus(Lokalisierer.GibSingleton().LokalisiereText("Ansicht Hinten nicht möglich."));
				Fehler.Info(ex, true);
			} // try

			// Runs both after success and after a caught failure of the view call.
			base.FühreAusFertig();
		} // FühreAus

	} // Ansicht_Hinten

	internal class Ansicht_Rechts : BefehlCAD {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FühreAus() {
			this.FühreAusBeginn(false);

			try {
				// Same sequence as Ansicht_Hinten; only the view call and message text differ.
				Ansicht.Ansicht.Rechts();
			} catch (Exception ex) {
				base.GibAus(Lokalisierer.GibSingleton().LokalisiereText("Ansicht Rechts nicht möglich."));
				Fehler.Info(ex, true);
			} // try

			base.FühreAusFertig();
		} // FühreAus

	} // Ansicht_Rechts

	internal class Ansicht_Unten : BefehlCAD {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FühreAus() {
			this.FühreAusBeginn(false);

			try {
				Ansicht.Ansicht.Unten();
			} catch (Exception ex) {
				base.GibAus(Lokalisierer.GibSingleton().LokalisiereText("Ansicht Unten nicht möglich."));
				Fehler.Info(ex, true);
			} // try

			base.FühreAusFertig();
		} // FühreAus

	} // Ansicht_Unten

	internal class Ansicht_Oben : BefehlCAD {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FühreAus() {
			this.FühreAusBeginn(false);

			try {
				Ansicht.Ansicht.Oben();
			} catch (Exception ex) {
				base.GibAus(Lokalisierer.GibSingleton().LokalisiereText("Ansicht Oben nicht möglich."));
				Fehler.Info(ex, true);
			} // try

			base.FühreAusFertig();
		} // FühreAus

	} // Ansicht_Oben

	internal class Ansicht_Links : BefehlCAD {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FühreAus() {
			this.FühreAusBeginn(false);

			try {
				// Same sequence again; keep all five classes in step when changing one.
				Ansicht.Ansicht.Links();
			} catch (Exception ex) {
				base.GibAus(Lokalisierer.GibSingleton().LokalisiereText("Ansicht Links nicht möglich."));
				Fehler.Info(ex, true);
			} // try

			base.FühreAusFertig();
		} // FühreAus

	} // Ansicht_Links

} // Namespace Sollavex.CAD.EngineDWG.Befehle
