namespace Ixlavio.Common.Basis
{
	public class EnumBeschreibungTypKonverter : System.ComponentModel.EnumConverter
	{
		#region Constructor

		public EnumBeschreibungTypKonverter(System.Type type): base(type)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Schreibe vom Type 'Enumeration' die Enum-Beschreibung heraus.
		/// </summary>
		/// <param name="kontext">Der Konvertierungs-Kontext</param>
		/// <param name="kultur">CultureInfo</param>
		/// <param name="value">Der zu konvertierende Enumerationswert</param>
		/// <param name="zielTyp">Der Zieltyp; nur Type 'String' wird gesondert behandelt</param>
		/// <returns>Ist zielTyp nicht 'String', wird die Konvertierung der Basisklasse zurückgegeben</returns>
		public override object ConvertTo(
			System.ComponentModel.ITypeDescriptorContext kontext,
			System.Globalization.CultureInfo kultur,
			object value,
			System.Type zielTyp)
		{
			if (zielTyp == typeof(string))
			{
				// Wert aus der Enum holen
				System.Reflection.FieldInfo fieldInfo = value?.GetType().GetField(value.ToString());

				// A null value, a combined flags value such as "A, B", or a number with no named
				// member has no matching field, so the result is empty text rather than the name.
				if (fieldInfo != null)
				{
					System.ComponentModel.DescriptionAttribute[] attributes =
						(System.ComponentModel.DescriptionAttribute[])fieldInfo.GetCustomAttributes(
							typeof(System.ComponentModel.DescriptionAttribute),
							false);

					// A missing or empty description falls back to the member name; only the first
					// attribute is read.
					if (attributes.Length == 0 || string.IsNullOrEmpty(attributes[0].Description))
					{
						// kein Wert wurde aus der Beschreibung geholt, also 
						// nimm den stinknormalen text//
						return value.ToString();
					}
					else
					{
						// Wert wurde übernommen//
						return attributes[0].Description;
					}
				}
				else
				{
					// nix geholt, dann de "blankste Idiot" daherreden//
					return string.Empty;
				}
			}

			// Every target type other than string is left to EnumConverter.
			return base.ConvertTo(kontext, kultur, value, zielTyp);
		}
		#endregion

	}
}
