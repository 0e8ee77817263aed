using System;

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
	/// <summary>
	/// Wird ausgelöst, wenn Eigenschaften aktualisiert wurden und angezeigt werden sollen.
	/// </summary>
	internal class AnzeigenEvent : EventArgs
	{
		/// <summary>
		/// Ausgewählte Eigenschaften.
		/// </summary>
		public object Eigenschaften { get; set; }

		/// <summary>
		/// Starts with an empty drawing property set, so Eigenschaften is never null unless it is
		/// set to null.
		/// </summary>
		public AnzeigenEvent() { Eigenschaften = new EigenschaftZeichnung(); }
	}
}
