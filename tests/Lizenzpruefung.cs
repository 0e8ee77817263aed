using System;
using System.Runtime.CompilerServices;

static class Lizenzpruefung
{
	// SollavexEinstellungProgramm's licence check runs as its module is loaded. It runs here once, before any test: without
	// a program (Application) and its settings it refuses with WPF's MessageBox, which Mono cannot
	// load, so it ends in an exception; what the tests use of SollavexEinstellungProgramm lies behind it.
	[ModuleInitializer]
	internal static void Zuerst()
	{
		try { RuntimeHelpers.RunModuleConstructor(typeof(Sollavex.Einstellung.Programm.Allgemein.Lizenz).Module.ModuleHandle); }
		catch (TypeInitializationException) { }
	}
}
