/*
 * Wraps the list of installation file entries so the XML serializer can read and write it as
 * repeated elements under one parent node.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Sollavex.Gemeinsam.Basis.Einstellung;
namespace Sollavex.Programm.Aktualisierung
{
	
	 	

	public class InstallationsDateiListe : Basis
	{
		
		/// <summary>
		/// Not created by the constructor, so it stays null until something assigns it.
		/// </summary>
		private List<InstallationsDatei> _InstallationsDatei;
		
		/// <summary>
        /// Liste aller existierender Installationsdateien.
        /// </summary>
        

		[XmlElement(IsNullable = true)]
		
		public List<InstallationsDatei> InstallationsDatei
		{
			
			get
			{
				return _InstallationsDatei;
			}
			
			set
			{
				_InstallationsDatei = value;
			}
		}
		
		/// <summary>
        /// Konstruktor.
        /// </summary>
        

		public InstallationsDateiListe()
		{
		}

	}
}
