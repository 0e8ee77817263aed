/*
 * Mirrors the forces, moments and names of two load cases between the screen and a shared Model,
 * writing each user edit straight into the model and reloading every value whenever the model
 * reports a change. Each editable setter compares the new value with its field, and only on a real
 * change stores it, calls the matching Setze method on the model and raises PropertyChanged.
 * AktualisiereModelEigenschaften runs once in the constructor and again on every
 * EigenschaftenGeändert event, copying model values through those same setters. Empty load case
 * names are then filled with localized defaults, and the default for the second name depends on
 * the earthquake flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.WPF.Sprache;
using IsokorbKST.Models;

namespace IsokorbKST.ViewModels
{
    public class EinwirkungenViewModel : ViewModelBasis
    {
        #region Felder

        /// <summary>
        /// The same Model instance for the whole lifetime; it supplies all values on reload and
        /// receives every change made through the load, name and Erdbeben setters.
        /// </summary>
        private readonly Model _model;
        /// <summary>
        /// Every field below is written only through its public property, so the stored value, the
        /// model call and the PropertyChanged notification stay in step.
        /// </summary>
        private double    _momentYLastfall1;
        private double    _querkraftZLastfall1;
        private double    _normalkraftLastfall1;
        private double    _momentZLastfall1;
        private double    _querkraftYLastfall1;
        private double    _momentXLastfall1;
        private double    _momentYLastfall2;
        private double    _querkraftZLastfall2;
        private double    _normalkraftLastfall2;
        private double    _momentZLastfall2;
        private double    _querkraftYLastfall2;
        private double    _momentXLastfall2;
        /// <summary>
        /// Set only from the model during a reload and never written back, so these flags always
        /// follow the model's HinweisNurQuerkraft and HinweisNurQuerkraftLf2.
        /// </summary>
        private bool      _hinweisNurQuerkraft;
        private bool      _hinweisNurQuerkraftLf2;
        /// <summary>
        /// Used only to take over its help command in the constructor.
        /// </summary>
        private HauptfensterViewModel _hauptfensterViewModel;
        /// <summary>
        /// Like the hint flags, these are copied from the model and have no Setze call, so the
        /// screen can show them but cannot change the model through them.
        /// </summary>
        private double    _konstruktMomentLf1;
        private double    _konstruktMomentLf2;
        /// <summary>
        /// UseErdbeben comes from the country settings of the loaded project and is not passed to
        /// the model; Erdbeben is the per-calculation choice that is.
        /// </summary>
        private bool      _useErdbeben;
        private bool      _erdbeben;
        private string    _lastfall1Name;
        private string    _lastfall2Name;

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Created once in the constructor from the model's EinheitenModel, after the first reload
        /// has already run.
        /// </summary>
        public EinheitenViewModel EinheitenViewModel { get; private set; }

        /// <summary>
        /// The same command object as the main window's, so invoking it here raises that view
        /// model's ZeigeHilfeKommandoAusgelöst event.
        /// </summary>
        public ICommand           ZeigeHilfeKommando { get; }

        /// <summary>
        /// Notifies only when the value differs, so a reload with unchanged model values sends no
        /// notifications.
        /// </summary>
        public bool HinweisNurQuerkraft
        {
            get
            {
                return _hinweisNurQuerkraft;
            }
            set
            {
                if (!value.Equals(_hinweisNurQuerkraft))
                {
                    _hinweisNurQuerkraft = value;
                    OnPropertyChanged(nameof(HinweisNurQuerkraft));
                }
            }
        }

        public bool HinweisNurQuerkraftLf2
        {
            get
            {
                return _hinweisNurQuerkraftLf2;
            }
            set
            {
                if (!value.Equals(_hinweisNurQuerkraftLf2))
                {
                    _hinweisNurQuerkraftLf2 = value;
                    OnPropertyChanged(nameof(HinweisNurQuerkraftLf2));
                }
            }
        }

        public double KonstruktMomentLf1
        {
            get
            {
                return _konstruktMomentLf1;
            }
            set
            {
                if (!value.Equals(_konstruktMomentLf1))
                {
                    _konstruktMomentLf1 = value;
                    OnPropertyChanged(nameof(KonstruktMomentLf1));
                }
            }
        }
        public double KonstruktMomentLf2
        {
            get
            {
                return _konstruktMomentLf2;
            }
            set
            {
                if (!value.Equals(_konstruktMomentLf2))
                {
                    _konstruktMomentLf2 = value;
                    OnPropertyChanged(nameof(KonstruktMomentLf2));
                }
            }
        }
        /// <summary>
        /// The field is updated before the model call and the notification, so code reading
        /// MomentYLastfall1 during either sees the new value; setting 12.5 twice calls
        /// SetzeMomentYLastfall1 once. The other eleven load properties follow the same pattern
        /// with their own Setze method.
        /// </summary>
        public double MomentYLastfall1
        {
            get
            {
                return _momentYLastfall1;
            }
            set
            {
                if (!value.Equals(_momentYLastfall1))
                {
                    _momentYLastfall1 = value;
                    _model.SetzeMomentYLastfall1(value);
                    OnPropertyChanged(nameof(MomentYLastfall1));
                }
            }
        }

        public double QuerkraftZLastfall1
        {
            get
            {
                return _querkraftZLastfall1;
            }
            set
            {
                if (!value.Equals(_querkraftZLastfall1))
                {
                    _querkraftZLastfall1 = value;
                    _model.SetzeQuerkraftZLastfall1(value);
                    OnPropertyChanged(nameof(QuerkraftZLastfall1));
                }
            }
        }

        public double NormalkraftLastfall1
        {
            get
            {
                return _normalkraftLastfall1;
            }
            set
            {
                if (!value.Equals(_normalkraftLastfall1))
                {
                    _normalkraftLastfall1 = value;
                    _model.SetzeNormalkraftLastfall1(value);
                    OnPropertyChanged(nameof(NormalkraftLastfall1));
                }
            }
        }

        public double MomentZLastfall1
        {
            get
            {
                return _momentZLastfall1;
            }
            set
            {
                if (!value.Equals(_momentZLastfall1))
                {
                    _momentZLastfall1 = value;
                    _model.SetzeMomentZLastfall1(value);
                    OnPropertyChanged(nameof(MomentZLastfall1));
                }
            }
        }

        public double QuerkraftYLastfall1
        {
            get
            {
                return _querkraftYLastfall1;
            }
            set
            {
                if (!value.Equals(_querkraftYLastfall1))
                {
                    _querkraftYLastfall1 = value;
                    _model.SetzeQuerkraftYLastfall1(value);
                    OnPropertyChanged(nameof(QuerkraftYLastfall1));
                }
            }
        }

        public double MomentXLastfall1
        {
            get
            {
                return _momentXLastfall1;
            }
            set
            {
                if (!value.Equals(_momentXLastfall1))
                {
                    _momentXLastfall1 = value;
                    _model.SetzeMomentXLastfall1(value);
                    OnPropertyChanged(nameof(MomentXLastfall1));
                }
            }
        }

        /// <summary>
        /// The load case 2 properties mirror load case 1 and feed the Setze...Lastfall2 methods of
        /// the model.
        /// </summary>
        public double MomentYLastfall2
        {
            get
            {
                return _momentYLastfall2;
            }
            set
            {
                if (!value.Equals(_momentYLastfall2))
                {
                    _momentYLastfall2 = value;
                    _model.SetzeMomentYLastfall2(value);
                    OnPropertyChanged(nameof(MomentYLastfall2));
                }
            }
        }

        public double QuerkraftZLastfall2
        {
            get
            {
                return _querkraftZLastfall2;
            }
            set
            {
                if (!value.Equals(_querkraftZLastfall2))
                {
                    _querkraftZLastfall2 = value;
                    _model.SetzeQuerkraftZLastfall2(value);
                    OnPropertyChanged(nameof(QuerkraftZLastfall2));
                }
            }
        }

        public double NormalkraftLastfall2
        {
            get
            {
                return _normalkraftLastfall2;
            }
            set
            {
                if (!value.Equals(_normalkraftLastfall2))
                {
                    _normalkraftLastfall2 = value;
                    _model.SetzeNormalkraftLastfall2(value);
                    OnPropertyChanged(nameof(NormalkraftLastfall2));
                }
            }
        }

        public double MomentZLastfall2
        {
            get
            {
                return _momentZLastfall2;
            }
            set
            {
                if (!value.Equals(_momentZLastfall2))
                {
                    _momentZLastfall2 = value;
                    _model.SetzeMomentZLastfall2(value);
                    OnPropertyChanged(nameof(MomentZLastfall2));
                }
            }
        }

        public double QuerkraftYLastfall2
        {
            get
            {
                return _querkraftYLastfall2;
            }
            set
            {
                if (!value.Equals(_querkraftYLastfall2))
                {
                    _querkraftYLastfall2 = value;
                    _model.SetzeQuerkraftYLastfall2(value);
                    OnPropertyChanged(nameof(QuerkraftYLastfall2));
                }
            }
        }

        public double MomentXLastfall2
        {
            get
            {
                return _momentXLastfall2;
            }
            set
            {
                if (!value.Equals(_momentXLastfall2))
                {
                    _momentXLastfall2 = value;
                    _model.SetzeMomentXLastfall2(value);
                    OnPropertyChanged(nameof(MomentXLastfall2));
                }
            }
        }
        /// <summary>
        /// Unlike the other setters this one has no equality check, so every assignment, including
        /// each reload, raises PropertyChanged.
        /// </summary>
        public bool UseErdbeben
        {
            get
            {
                return _useErdbeben;
            }
            set
            {
                _useErdbeben = value;
                OnPropertyChanged(nameof(UseErdbeben));
            }
        }
        /// <summary>
        /// A real change is stored in the model and then passed to SetDefaultLastfall2Name; since
        /// that only fills an empty name, a second name already present, default or typed, stays
        /// when the flag flips.
        /// </summary>
        public bool Erdbeben
        {
            get => _erdbeben;
            set
            {
                if (!value.Equals(_erdbeben))
                {
                    _erdbeben = value;
                    _model.SetzeErdbeben(value);
                    OnPropertyChanged(nameof(Erdbeben));
                    SetDefaultLastfall2Name(value);
                }
            }
        }
        /// <summary>
        /// The name goes to the model through SetzeLastfall1Name; if an empty string is stored,
        /// SetDefaultLastfall1Name replaces it on the next reload.
        /// </summary>
        public string Lastfall1Name
        {
            get => _lastfall1Name;
            set
            {
                if (!value.Equals(_lastfall1Name))
                {
                    _lastfall1Name = value;
                    _model.SetzeLastfall1Name(value);
                    OnPropertyChanged(nameof(Lastfall1Name));
                }
            }
        }
        public string Lastfall2Name
        {
            get => _lastfall2Name;
            set
            {
                if (!value.Equals(_lastfall2Name))
                {
                    _lastfall2Name = value;
                    _model.SetzeLastfall2Name(value);
                    OnPropertyChanged(nameof(Lastfall2Name));
                }
            }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// The model must already answer every getter used by AktualisiereModelEigenschaften, and
        /// hauptfensterViewModel must not be null because its command is read here.
        /// </summary>
        public EinwirkungenViewModel(Model model, HauptfensterViewModel hauptfensterViewModel)
        {
            _model = model;
            _hauptfensterViewModel = hauptfensterViewModel;

            // Runs before subscribing, so the first load happens here directly and not through the
            // event.
            AktualisiereModelEigenschaften();

            // From here on every model change triggers a full reload of this view model.
            _model.EigenschaftenGeändert += ModelEigenschaftenGeändert;

            EinheitenViewModel = new EinheitenViewModel(_model.EinheitenModel);
            ZeigeHilfeKommando = _hauptfensterViewModel.ZeigeHilfeKommando;
        }

        #endregion

        #region Ereignisempfänger

        /// <summary>
        /// Ignores sender and arguments; any reported change reloads everything.
        /// </summary>
        private void ModelEigenschaftenGeändert(object sender, EventArgs eventArgs)
        {
            AktualisiereModelEigenschaften();
        }

        /// <summary>
        /// Copies every value through the public setters, so only fields that differ from the model
        /// raise notifications; for load values and names this also calls the matching Setze method
        /// with the value just read from the model.
        /// </summary>
        private void AktualisiereModelEigenschaften()
        {
            HinweisNurQuerkraft    = _model.HinweisNurQuerkraft;
            HinweisNurQuerkraftLf2 = _model.HinweisNurQuerkraftLf2;
            KonstruktMomentLf1     = _model.KonstruktMomentLf1;
            KonstruktMomentLf2     = _model.KonstruktMomentLf2;
            // Example: model MomentYLastfall1 is 5 and the field is 0, so the setter stores 5,
            // calls SetzeMomentYLastfall1(5) and notifies; a later reload still reading 5 does
            // nothing.
            MomentYLastfall1       = _model.MomentYLastfall1;
            QuerkraftZLastfall1    = _model.QuerkraftZLastfall1;
            NormalkraftLastfall1   = _model.NormalkraftLastfall1;
            MomentZLastfall1       = _model.MomentZLastfall1;
            QuerkraftYLastfall1    = _model.QuerkraftYLastfall1;
            MomentXLastfall1       = _model.MomentXLastfall1;
            MomentYLastfall2       = _model.MomentYLastfall2;
            QuerkraftZLastfall2    = _model.QuerkraftZLastfall2;
            NormalkraftLastfall2   = _model.NormalkraftLastfall2;
            MomentZLastfall2       = _model.MomentZLastfall2;
            QuerkraftYLastfall2    = _model.QuerkraftYLastfall2;
            MomentXLastfall2       = _model.MomentXLastfall2;
            // Names are read before Erdbeben, so the default step inside the Erdbeben setter
            // checks the model's second name rather than an older one.
            Lastfall1Name          = _model.ItemLoadLf1Name;
            Lastfall2Name          = _model.ItemLoadLf2Name;
            Erdbeben               = _model.Erdbeben;
            // Called again because the Erdbeben setter fills the default only when the flag
            // changes; with an unchanged flag and an empty name this line supplies it.
            SetDefaultLastfall2Name(Erdbeben);
            SetDefaultLastfall1Name();

            // Without a loaded KSTObject the earthquake option is switched off; otherwise it
            // follows the project's LandesEinstellungen.
            if (_model.KSTObject != null)
            {
                UseErdbeben = _model.KSTObject.KstProjekt.LandesEinstellungen.Erdbeben;
            }
            else
            {
                UseErdbeben = false;
            }
        }
        /// <summary>
        /// Replaces only an exactly empty name; a null name does not equal "" and is left as it is.
        /// </summary>
        public void SetDefaultLastfall1Name()
        {
            if (Lastfall1Name == "")
            {
                Lastfall1Name = Lokalisation.GebeLaenderspezifischenText("LBL_LastfallNameStandard");
            }
        }
        /// <summary>
        /// Example: with an empty second name and erdbeben true, the name becomes the localized
        /// text for LBL_EarthquakeDesignSituationFiresidePoint, with false the wind text; the
        /// assignment goes through Lastfall2Name and so also reaches the model.
        /// </summary>
        public void SetDefaultLastfall2Name(bool erdbeben)
        {
            if (Lastfall2Name == "")
            {
                string wert = "";
                if (erdbeben)
                {
                   wert = Lokalisation.GebeLaenderspezifischenText("LBL_EarthquakeDesignSituationFiresidePoint");
                }
                else
                {
                   wert = Lokalisation.GebeLaenderspezifischenText("LBL_WindDesignSituationFiresidePoint");
                }
                Lastfall2Name = wert;
            }
        }

        #endregion
    }
}
