/*
 * Describes one CAD object as a WCF data contract, so it can be serialized with its geometry,
 * styling, functions, attributes, sync data and an optional enclosing object, and renders all of
 * it as a readable text block. Every property is a plain pass-through to a private field with no
 * checks, so any value, including null, is accepted. ToString appends each part in a fixed order
 * and nests the enclosing object's own block inside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Sollavex.Service.Befehle
{
    /// <summary>
    /// The namespace sets the XML namespace of the serialized contract, and both ends of the
    /// service must use the same one to map this type.
    /// </summary>
    [DataContract(Namespace = "http://sollavex.example/WCF")]
    public class CADObjekt : Basis
    {
        #region DataMember

        private double höhe;
        [DataMember]
        public double Höhe
        {
            get => höhe;
            set => höhe = value;
        }

        private string layer;
        [DataMember]
        public string Layer
        {
            get => layer;
            set => layer = value;
        }

        private string pfad;
        [DataMember]
        public string Pfad
        {
            get => pfad;
            set => pfad = value;
        }

        private CADPunkt einfügePunkt;
        [DataMember]
        public CADPunkt EinfügePunkt
        {
            get => einfügePunkt;
            set => einfügePunkt = value;
        }

        /// <summary>
        /// Ausmaße and Punkte are both lists of CADPunkt, and ToString prints each entry on its own
        /// line, tagged a and p.
        /// </summary>
        private List<CADPunkt> ausmaße;
        [DataMember]
        public List<CADPunkt> Ausmaße
        {
            get => ausmaße;
            set => ausmaße = value;
        }

        // Punkte /////////////////////////////////////
        private List<CADPunkt> punkte;
        [DataMember]
        public List<CADPunkt> Punkte
        {
            get => punkte;
            set => punkte = value;
        }

        // Skalierung /////////////////////////////////
        private CADPunkt skalierung;
        /// <summary>
        /// Skalierung and Rotation are stored as CADPunkt, so they print with the full set of point
        /// fields under their own title.
        /// </summary>
        [DataMember]
        public CADPunkt Skalierung
        {
            get => skalierung;
            set => skalierung = value;
        }

        // Rotation ///////////////////////////////////
        private CADPunkt rotation;
        [DataMember]
        public CADPunkt Rotation
        {
            get => rotation;
            set => rotation = value;
        }

        // Farbe //////////////////////////////////////
        private CADFarbe farbe;
        [DataMember]
        public CADFarbe Farbe
        {
            get => farbe;
            set => farbe = value;
        }

        // Linie /////////////////////////////////////
        private CADLinie linie;
        [DataMember]
        public CADLinie Linie
        {
            get => linie;
            set => linie = value;
        }

        // Schraffur /////////////////////////////////////
        private CADSchraffur schraffur;
        [DataMember]
        public CADSchraffur Schraffur
        {
            get => schraffur;
            set => schraffur = value;
        }

        // Funktionen /////////////////////////////////////
        private List<Funktion> funktionen;
        [DataMember]
        public List<Funktion> Funktionen
        {
            get => funktionen;
            set => funktionen = value;
        }

        // Attribute /////////////////////////////////////
        private List<Wert> attribute;
        [DataMember]
        public List<Wert> Attribute
        {
            get => attribute;
            set => attribute = value;
        }

        // Synchronisierung /////////////////////////////
        private Synchronisierung synchronisierung;
        [DataMember]
        public Synchronisierung Synchronisierung
        {
            get => synchronisierung;
            set => synchronisierung = value;
        }

        // Umschließendes Objekt //////////////////////////////////
        private CADObjekt umschliessendesObjekt;
        /// <summary>
        /// Holds a complete CADObjekt, so objects can form a chain, which ToString follows until it
        /// reaches one whose UmschliessendesObjekt is null.
        /// </summary>
        [DataMember]
        public CADObjekt UmschliessendesObjekt
        {
            get => umschliessendesObjekt;
            set => umschliessendesObjekt = value;
        }
        #endregion

        /// <summary>
        /// The block runs as a dashed line, then Name, then ID, Typ, Layer, Höhe and Pfad on one
        /// line, then each non-null part, then a closing dashed line. Only the parts and lists
        /// themselves are checked for null, not the list entries.
        /// </summary>
        public override string ToString()
        {
            string text = $"-----------------\r\n{Name}\r\nID:{ID} Typ:{Typ} Layer:{Layer} Höhe:{Höhe} Pfad:{Pfad}";
            if (einfügePunkt != null)
            {
                text += einfügePunkt.ToString("Einfügepunkt");
            }
            // Aggregate starts from the text so far and appends entries in list order, so two
            // extents add "\r\na Typ:..." twice.
            if (ausmaße != null)
            {
                text = ausmaße.Aggregate(text, (current, ausmaße) => current + ausmaße.ToString("a"));
            }
            if (punkte != null)
            {
                text = punkte.Aggregate(text, (current, punkte) => current + punkte.ToString("p"));
            }
            if (Skalierung != null)
            {
                text += Skalierung.ToString("Skalierung");
            }
            if (Rotation != null)
            {
                text += Rotation.ToString("Rotation");
            }
            // Farbe, Linie and Schraffur are appended through their parameterless ToString, and
            // CADSchraffur's text brings its own line break and title.
            if (Farbe != null)
            {
                text += Farbe;
            }
            if (Linie != null)
            {
                text += Linie;
            }
            if (Schraffur != null)
            {
                text += Schraffur;
            }
            // Funktion entries use their default ToString through string concatenation, while
            // Attribute entries get the title Attribut.
            if (funktionen != null)
            {
                text = funktionen.Aggregate(text, (current, funktionen) => current + funktionen);
            }
            if (attribute != null)
            {
                text = attribute.Aggregate(text, (current, attribute) => current + attribute.ToString("Attribut"));

            }
            if (Synchronisierung != null)
            {
                text += Synchronisierung;
            }
            // Appends the enclosing object's complete block, dashed lines included, so it shows as
            // a nested block.
            if (UmschliessendesObjekt != null)
            {
                text += UmschliessendesObjekt;
            }
            // The assignment only adds the closing separator to the returned value.
            return text += "-------\r\n";
        }
    }
}
