namespace Sollavex.Service.Befehle
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Datenbankdefinition Information
    /// </summary>
    [DataContract(Namespace = "http://cadservice.example/WCF")]
    public class Datenbank : Basis
    {
        /// <summary>
        /// Zuordnung Master Datenbank
        /// Ja, wenn dieses modul die Definition leifert. Wenn Zuordnung = Nein dann darf man die Daten nur lesen. Dann zeigt das Pfad auf eine Referenz datenbank unter einen anderen Namen.
        /// </summary>
        [DataMember]
        public bool Zuordnung { get; set; }

        /// <summary>
        /// Pfad bzw. Einbindung der DB
        /// </summary>
        [DataMember]
        public string Pfad { get; set; }

        /// <summary>
        /// Liste von DBObjekte
        /// </summary>
        [DataMember]
        public List<DbObject> DBObjekt { get; set; }

        /// <summary>
        /// Benutzer-Zugangsdaten zum Zugriff auf die Datenbank
        /// </summary>
        [DataMember]
        public DBNutzer DBNutzer { get; set; }

        /// <summary>
        /// Builds one debug line from the database header, then every object, then the user
        /// credentials, in that order.
        /// </summary>
        public override string ToString()
        {
            var all = "Datenbank: " + Name + " " + "Zuordnung: " + Zuordnung + " " + Pfad;

            // DBObjekt may be null after deserialization when the member is absent; an empty list
            // adds nothing.
            if (DBObjekt != null)
            {
                // Folds each object's text onto the header in list order, with no separator
                // between entries.
                all = DBObjekt.Aggregate(all, (current, dbObjekt) => current + dbObjekt.ToString());
            }

            // The user is optional; its text is appended last so the object list stays contiguous.
            if (DBNutzer != null)
            {
                all += DBNutzer.ToString();
            }

            return all;
        }
    }
}
