using System;
using System.Collections.Generic;
using System.ComponentModel;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Layerly
{
    /// <summary>
    /// LayerElement ... Darstellung eines Layers
    /// </summary>
    internal class LayerElement : INotifyPropertyChanged
    {
        public const string StandardNeuerLayerName = "NeuerLayer";

        #region Variable

        /// <summary>
        /// ID ... ID des Layers
        /// </summary>
        private ObjektID id;

        /// <summary>
        /// Sichtbar ... Sichtbarkeit
        /// </summary>
        private bool an;

        /// <summary>
        /// Gefroren ... Eingefroren Status
        /// </summary>
        private bool eingefroren;

        /// <summary>
        /// Farbe ... Farbe des LAyers
        /// </summary>
        private Farbe farbe;

        /// <summary>
        /// Gesperrt ... Gesperrt Status
        /// </summary>
        private bool gesperrt;

        /// <summary>
        /// LayerName ... Layername
        /// </summary>
        private string layerName;

        /// <summary>
        /// AlterLayerName ... ursprünglicher Name des Layers
        /// </summary>
        private string alterLayerName;

        /// <summary>
        /// Aktuell ... bestimmt ob dieser Layer der aktuelle Layer ist
        /// </summary>
        private bool aktuell;

        /// <summary>
        /// EventHandler für PropertyChanged
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        #endregion

        #region Property

        /// <summary>
        /// ID ... ID des Layers
        /// </summary>
        internal ObjektID ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Sichtbar ... Sichtbarkeit des Layers
        /// </summary>
        public bool An
        {
            get { return an; }
            set
            {
                // Every setter raises PropertyChanged even when the value is unchanged, so bound
                // views refresh on each assignment.
                an = value;
                OnPropertyChanged("An");
            }
        }

        /// <summary>
        /// Gefroren ... gibt den Eingefroren Zustand des Layers an
        /// </summary>
        public bool Gefroren
        {
            get { return eingefroren; }
            set
            {
                eingefroren = value;
                OnPropertyChanged("Gefroren");
            }
        }

        /// <summary>
        /// Farbe ... gibt die Farbe des Layers an
        /// </summary>
        internal Farbe Farbe
        {
            get { return farbe; }
            set
            {
                farbe = value;
                OnPropertyChanged("Farbe");
            }
        }

        /// <summary>
        /// Gesperrt ... gibt den Gesperrt Zustand des Layers an
        /// </summary>
        public bool Gesperrt
        {
            get { return gesperrt; }
            set
            {
                gesperrt = value;
                OnPropertyChanged("Gesperrt");
            }
        }

        /// <summary>
        /// Name ... gibt den Namen des Layers an
        /// </summary>
        public string Name
        {
            get { return layerName; }
            set
            {
                // AlterName is not touched here, so after a rename it still holds the name the
                // layer was created with. Comparing the two shows whether the layer was renamed.
                layerName = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// AlterName ... gibt den ursprünglichen Namen des Layers an
        /// </summary>
        public string AlterName
        {
            get { return alterLayerName; }
            set
            {
                alterLayerName = value;
                OnPropertyChanged("AlterName");
            }
        }

        /// <summary>
        /// Aktuell ... gibt an ob der Layer der aktuelle Layer ist
        /// </summary>
        public bool Aktuell
        {
            get { return aktuell; }
            set
            {
                aktuell = value;
                OnPropertyChanged("Aktuell");
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// PropertyChanged ... Eigenschaft von INotifyPropertyChanged tritt ein wenn an der Klasse Wert im Binding geaendert wird
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The handler is swapped in with a compare-and-exchange loop instead of a lock. If
            // another thread changes the field between the read and the exchange, the exchange
            // returns a different delegate and the loop retries with it. Delegates are immutable,
            // so each attempt builds a new combined list.
            add
            {
                // Hinzufügen zum EventHandler
                PropertyChangedEventHandler handler = propertyChanged;
                PropertyChangedEventHandler aSwap;

                do
                {
                    aSwap = handler;
                    PropertyChangedEventHandler combine = (PropertyChangedEventHandler)Delegate.Combine(aSwap, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChanged, combine, aSwap);
                } while (handler != aSwap);
            }
            // Same retry loop as in add. Removing a handler that was never added leaves the list
            // unchanged, and the loop ends after one pass.
            remove
            {
                // Entfernen vom EventHandler
                PropertyChangedEventHandler handler = propertyChanged;
                PropertyChangedEventHandler aSwap;
                do
                {
                    aSwap = handler;
                    PropertyChangedEventHandler remove = (PropertyChangedEventHandler)Delegate.Remove(aSwap, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChanged, remove, aSwap);
                } while (handler != aSwap);
            }
        }

        /// <summary>
        /// OnPropertyChanged ... tritt beim Eintreten des Ereignisses PropertyChanged ein
        /// </summary>
        /// <param name="prop">Eigenschaft die sich geaenedert hat</param>
        public void OnPropertyChanged(string prop)
        {
            // Copying the field to a local keeps a concurrent removal of the last handler from
            // setting it to null between the null check and the call.
            PropertyChangedEventHandler handler = this.propertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(prop));

        }
        #endregion

        #region ctor

        /// <summary>
        /// ctor .. erstellt einen neuen Layer mit "Standard"-Namen
        /// </summary>
        public LayerElement()
        {
            // This literal matches StandardNeuerLayerName. Both must change together, or default
            // layers will no longer match the constant.
            this.layerName = "NeuerLayer";
            // The name and the original name start equal, so a new layer does not count as
            // renamed.
            this.alterLayerName = "NeuerLayer";
            this.eingefroren = false;
            this.an = true;
            this.gesperrt = false;
            this.aktuell = false;
            // Only this constructor creates a Farbe and an ObjektID. The constructors below leave
            // farbe null until the Farbe property is assigned.
            this.farbe = new Farbe();
            id = new ObjektID();
        }

        /// <summary>
        /// ctor .. erstellt einen neuen Layer
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="an">Sichtbarkeit</param>
        /// <param name="gefroren">Eingefroren</param>
        /// <param name="gesperrt">Sperren</param>
        public LayerElement(string name, bool an, bool gefroren, bool gesperrt)
        {
            // The initial values are written to the fields directly, so no PropertyChanged is
            // raised during construction.
            this.layerName = name;
            this.alterLayerName = name;
            this.eingefroren = gefroren;
            this.an = an;
            this.gesperrt = gesperrt;
            id = new ObjektID();
        }

        /// <summary>
        /// ctor .. erstellt einen neuen Layer
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="an">Sichtbarkeit</param>
        /// <param name="gefroren">Eingefroren</param>
        /// <param name="gesperrt">Sperren</param>
        /// <param name="id">ObjektID</param>
        internal LayerElement(string name, bool an, bool gefroren, bool gesperrt, ObjektID id)
        {
            this.layerName = name;
            this.alterLayerName = name;
            this.eingefroren = gefroren;
            this.an = an;
            this.gesperrt = gesperrt;
            // The given ObjektID is stored as passed, so the layer shares that reference with the
            // caller instead of getting a new one.
            this.id = id;
        }

        #endregion
    }
}
