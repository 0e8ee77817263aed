/*
 * Adds an attribute reference, built from a block's attribute definition, to a block reference;
 * the two-argument Add forwards to the three-argument one with the origin as position.
 */
using System;
using System.Runtime.CompilerServices;

using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Gemeinsam.Logbuch;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen
{
	/// <summary>
	/// Funktionen zum Hinzufügen von Attributreferenzen zu einer Blockreferenz.
	/// </summary>
	internal class LHAttributeReference
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Add(ObjektID objectId, AttributeDefinition attributeDefinition)
		{
			Add(objectId, attributeDefinition, new Point3d(0, 0, 0));
		}

		
		
		
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Add(ObjektID objectId, AttributeDefinition attributeDefinition, Point3d position)
		{
			Database database = HostApplicationServices.WorkingDatabase;

			using (Transaction transaction = database.TransactionManager.StartTransaction())
			{
				try
				{
					BlockReference blockReference = LHBlockReference.Load(objectId);

                    AttributeReference attributeReference = new AttributeReference
                    {
                        Tag = attributeDefinition.Tag,
                        Height = attributeDefinition.Height,
                        Position = attributeDefinition.Position.TransformBy(blockReference.BlockTransform)
                    };

                    attributeReference.SetAttributeFromBlock(attributeDefinition, blockReference.BlockTransform);
                    // Alignment is adjusted against the working database after the block's
                    // properties have been applied.
                    attributeReference.AdjustAlignment(database);

                    blockReference.AttributeCollection.AppendAttribute(attributeReference);
					// The reference is appended to the collection first, then registered with the
					// transaction.
					transaction.AddNewlyCreatedDBObject(attributeReference, true);

					transaction.Commit();
				}
				catch (Exception exception)
				{
					// Errors are logged and the transaction aborted, so no partial attribute stays
					// on the reference.
					Fehler.Info(exception.Message + " Parameter: Attribute -> nicht oder falsch vorhanden!", exception, true);
					transaction.Abort();
				}
			}
		}
	}
}
