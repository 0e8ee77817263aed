using Sollavex.Einstellung.Programm;
using static Sollavex.Einstellung.Programm.Einstellungen;
using Sollavex.Gemeinsam.Allgemein.Dummy;
using Sollavex.Gemeinsam.Basis.Konsole;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.CAD.EngineDWG.Elemente;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows.Controls;
using System.Windows;

namespace Sollavex.CAD.EngineDWG
  {
  /// <summary>
  /// Describes the running CAD program variant and version, and wraps the shared progress bar and
  /// console logging.
  /// </summary>
  internal class CADprogramm
    {
    public enum Typ
      {
      UNBEKANNT,
      CADEDITOR,
      CADVIEWER,
      NICHT_UNTERSTUETZT,
      AUTOCAD_ADT,
      AUTOCAD_MECHANICAL_DESKTOP,
      AUTOCAD_LT,
      AUTOCAD_CIVIL,
      AUTOCAD_VOLL
      }
    #region Instanzvariablen
    /// <summary>
    /// UNBEKANNT here and 0 in iVersion mean "not yet detected" and trigger detection on the next
    /// read.
    /// </summary>
    Typ cadProgramm;
    int iVersion;
    #endregion

    #region Konstruktoren
    public CADprogramm( )
      {
      cadProgramm = CADprogramm.Typ.UNBEKANNT;
      iVersion = 0;
      }
    /// <summary>
    /// Equality compares only the detected version, not the type. A null left operand yields false
    /// for ==; for != it yields true when the right operand is not null.
    /// </summary>
    public static bool operator ==( CADprogramm vergleiche, CADprogramm mit )
      {
      if ( ReferenceEquals( vergleiche, null ) == true )
        {
        return false;
        }
      return vergleiche.Equals( mit );
      }
    public static bool operator !=( CADprogramm vergleiche, CADprogramm mit )
      {
      if ( ReferenceEquals( vergleiche, null ) == true )
        {
        return !ReferenceEquals( mit, null );
        }
      return !vergleiche.Equals( mit );
      }
    /// <summary>
    /// Any non-null argument is cast to CADprogramm, so another type throws InvalidCastException.
    /// The cast runs detection on both objects.
    /// </summary>
    public override bool Equals( object mit )
      {
      if ( mit == null )
        {
        return false;
        }
      return this.GibVersion( ) == ((CADprogramm)mit).GibVersion( );
      }
    /// <summary>
    /// Uses the same version value as Equals, so objects that compare equal share a hash code.
    /// </summary>
    public override int GetHashCode( )
      {
      return this.GibVersion( );
      }
    #endregion

    #region Methoden
    //*******************************************************************************
    /// <summary>
    /// Test, ob ServicePack verändert worden ist.
    /// </summary>
    /// <returns>true wenn CAD nach der Bereinigung in maßgeblicher Zeichnung neu geladen werden muss.</returns>
    public static bool IstServicePackGeaendert( )
      {
      // The running version is that of this engine's assembly.
      string sVersion = Assembly.GetExecutingAssembly( ).GetName( ).Version.ToString( );
      string sVersionAltesProgramm;
      bool ret = false;

      // The stored settings version is the reference value for deciding whether the running
      // version has changed.
      sVersionAltesProgramm = Einstellungen.Programm.EigenschaftenListe.EigenschaftenString["IniVersion"];
      // A comparison happens only when both strings are longer than 3 characters.
      if ( sVersion.Length > 3 && sVersionAltesProgramm.Length > 3 )
        {
        ret = sVersion != sVersionAltesProgramm;
        }
      else if ( sVersionAltesProgramm.Length < 3 && sVersion.Length > 3 )
        {
        Einstellungen.Programm.EigenschaftenListe.EigenschaftenString["IniVersion"] = sVersion;
        }
      else
        {
        Fehler.Info( "Das Element 'IniVersion' wurde nicht im Funktionsbaum gefunden." );
        }
      Fehler.Info( $"Die Ini-Datei wurde {(ret == true ? "geändert" : "nicht geändert")}." );
      return ret;
      }
    //*******************************************************************************
    /// <summary>
    /// Liefert alle im besonderen Format geschriebenen Optionen für Reports.
    /// </summary>
    /// <returns>Alle im besonderen Format geschriebenen Optionen für Reports, bzw. "" wenn keine vorliegen.</returns>
    public string GibOptionen( )
      {
      return "";
      }
    //*******************************************************************************
    /// <summary>
    /// Liefert den CAD-Typ zurück.
    /// </summary>
    /// <returns>Welcher CAD-Typ das Programm ist.</returns> 
    public Typ GibTyp( )
      {
      // If detection finds no match, the type stays UNBEKANNT and detection runs again on every
      // call.
      if ( this.cadProgramm == CADprogramm.Typ.UNBEKANNT )
        {
        ErmittleProgrammNameUndVersion();
        }
      return this.cadProgramm;
      }
    //*******************************************************************************
    /// <summary>
    /// Liefert die Version zurück.
    /// </summary>
    /// <returns>Welche Version von CAD gestartet worden ist.</returns> 
    public int GibVersion( )
      {
      // If detection finds no match, the version stays 0 and detection runs again on every call.
      if ( this.iVersion == 0 )
        {
        ErmittleProgrammNameUndVersion();
        }
      return this.iVersion;
      }
    //*******************************************************************************
    /// <summary>
    /// Gibt alle Namen der Zeichnungen zurück.
    /// </summary>
    /// <returns>Eine Liste mit allen Namen der Zeichnungen.</returns> 
    public List<string> GibZeichnungsNamen( )
      {
      List<string> zwListe = new List<string>();

      return zwListe;
      }
    //*******************************************************************************
    /// <summary>
    /// Liefert die Engine für eine bestimmte Zeichnung zurück.
    /// </summary>
    /// <param name="par_sName">Name der Zeichnung</param>
    /// <returns>Referenz auf die Zeichnung.</returns>
    public Zeichnung GibZeichnung( string par_sName )
      {
      // Each call creates a new Zeichnung, so two calls never return the same instance.
      return new Zeichnung();
      }
    /// <summary>
    /// Liefert den Zeiger auf das aktive Zeichnungsobjekt.
    /// </summary>
    /// <returns>Referenz auf die aktive Zeichnung.</returns>
    public Zeichnung GibAktuelleZeichnung( )
      {
      // Each call creates a new Zeichnung, so two calls never return the same instance.
      return new Zeichnung();
      }
    //*******************************************************************************
    /// <summary>
    /// Initialsierungen für die Fortschrittsanzeige.
    /// </summary>
    /// <param name="text">erscheint in der Fortschrittsanzeige</param>
    /// <param name="anfangsWert">meist 0</param>
    /// <param name="endWert">Ermittelter Schätzwert für die Anzahl der benötigten Durchläufe.</param>
    public static void InitialisiereFortschrittsanzeige( string text, int anfangsWert, int endWert )
      {
      ProgressBar fa;

      fa = BefehlsListe.GibSingleton( ).Fortschrittsanzeige;
      if ( fa != null )
        {
        // Value is reset before the range is changed. WPF coerces Value into [Minimum, Maximum],
        // so a Minimum above 0 raises it to that minimum.
        fa.Value = 0;
        fa.Minimum = anfangsWert;
        fa.Maximum = endWert;
        // A null text throws NullReferenceException. An empty text leaves the previous tooltip in
        // place.
        if ( text.Length > 0 )
          {
          fa.ToolTip = text;
          }
        // Refreshes the display so the bar change becomes visible during long-running work.
        Zeichnung.AktualisiereMinimal( );
        }
      }
    //*******************************************************************************
    /// <summary>
    /// Stellt die Fortschrittsanzeige wieder auf den ursprünglichen Werte zurück.
    /// </summary>
    public static void DeinititialisiereFortschrittsanzeige( )
      {
      ProgressBar fa;

      fa = BefehlsListe.GibSingleton( ).Fortschrittsanzeige;
      if ( fa != null )
        {
        // Restores the WPF defaults 0 to 100.
        fa.Minimum = 0;
        fa.Maximum = 100;
        fa.Value = 0;
        fa.ToolTip = "";
        Zeichnung.AktualisiereMinimal( );
        }
      }
    /// <summary>
    /// Setzt die Fortschrittsanzeige.
    /// </summary>
    /// <param name="wert">Zahl zwischen Minimum und Maximum, die zuvor eingestellt worden sind.</param>
    public static void SetzeFortschrittsanzeige( int wert )
      {
      ProgressBar fa;

      fa = BefehlsListe.GibSingleton( ).Fortschrittsanzeige;
      if ( fa != null )
        {
        fa.Value = wert;
        Zeichnung.AktualisiereMinimal( );
        }
      }
    //*******************************************************************************
    /// <summary>
    /// Erhöht die Fortschrittsanzeige.
    /// </summary>
    public static void ErhöheFortschrittsanzeige( )
      {
      ProgressBar fa;

      fa = BefehlsListe.GibSingleton( ).Fortschrittsanzeige;
      if ( fa != null )
        {
        // WPF coerces Value to Maximum, so increments past the end leave the bar full.
        fa.Value = fa.Value + 1;
        Zeichnung.AktualisiereMinimal( );
        }
      }
    /// <summary>
    /// Erhöht die Fortschrittsanzeige.
    /// </summary>
    /// <param name="wert">Der Wert um den der aktuellen Wert im Balken erhöht werden soll.</param>
    public static void ErhöheFortschrittsanzeige( int wert )
      {
      ProgressBar fa;

      fa = BefehlsListe.GibSingleton( ).Fortschrittsanzeige;
      if ( fa != null )
        {
        fa.Value = fa.Value + wert;
        Zeichnung.AktualisiereMinimal( );
        }
      }
    /// <summary>
    /// Protokolliert in eine Datei, bzw. gibt das Protokoll aus..
    /// </summary>
    /// <param name="par_sMeldung">Information, bzw. Meldung, die im Logbuch erscheinen soll.</param>
    public static void Protokolliere( string par_sMeldung )
      {
      StreamWriter wf = null;
      string pfadUndName;
      // With this false, messages go only to the console.
      bool protokollierenInLogdatei = false;

      try
        {
        Konsole.GibAus( par_sMeldung );
        if ( protokollierenInLogdatei == true)
          {
          pfadUndName = Zeichnung.GibPfadUndName();
          if ( !string.IsNullOrEmpty( pfadUndName ) )
            {
            // The drawing's extension is replaced by "log", for example "C:\a\plan.dwg" becomes
            // "C:\a\plan.log". A path without a dot gives LastIndexOf -1, Remove(0), and a
            // relative file named "log".
            using ( wf = File.AppendText( pfadUndName.Remove( pfadUndName.LastIndexOf( "." ) + 1 ) + "log" ) )
              {
              wf.Write( $"{DateTime.Now.ToLongDateString( )} {DateTime.Now.ToLongTimeString( )} #txt# #" );
              wf.Write( par_sMeldung );
              }
            }   
          }
        }
      catch ( Exception ausnahme )
        {
        // Failures are reported and swallowed, so logging never throws to the caller.
        Fehler.Info( ausnahme, true );
        }
      finally
        {
        // Calling Close again after the using block has disposed the writer has no further effect.
        if ( wf != null )
          {
          wf.Close( );
          }
        }
      }
    /// <summary>
    /// Setzt die Optionen.
    /// </summary>
    /// <param name="par_sOptionen">Die Optionen im besonderen Format.</param>
    public void SetzeOptionen( string par_sOptionen )
      {
      }
    #endregion
    #region Private
    /// <summary>
    /// Ermittelt den Programmtyp und die Version und belegt damit die Instanzvariablen.
    /// </summary>
    void ErmittleProgrammNameUndVersion( )
      {
      var zbListProcesses = new List<string>();
      var campre = Assembly.GetExecutingAssembly();
      var name = campre.GetName();
      var v = name.Version;

      zbListProcesses.Add( "TCAD4I" );
      zbListProcesses.Add( "TCAD4I_LT" );
      zbListProcesses.Add( "CADEDITOR" );

      if ( name.Name == "CADEDITOR" )
        {
        this.cadProgramm = CADprogramm.Typ.CADEDITOR;
        this.iVersion = v.Major;
        }
      }
    //*******************************************************************************
    /// <summary>
    /// Greift auf die laufende Anwendung zu.
    /// </summary>
    [Obsolete( "Verwende async und wait stattdessen." )]
    public static void LasseZuEreignisse( )
      {
      Application app = System.Windows.Application.Current;
      }
    #endregion
    }
  }
