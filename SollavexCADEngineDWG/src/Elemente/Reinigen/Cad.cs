/*
 * Small helpers for the working database: appending an entity to the current space, picking a
 * reference point on a bounding box, and giving block references any attributes that their block
 * definition has but they lack. Each method that touches the database opens its own transaction
 * and commits or aborts it itself.
 */
using System;
using System.Runtime.CompilerServices;

using Sollavex.Gemeinsam.Logbuch;

using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen
{
internal class Cad
{

[MethodImpl(MethodImplOptions.NoInlining)]
public static ObjectId AddEntity(Entity entity)
{
Database database = HostApplicationServices.WorkingDatabase;

using(Transaction transaction = database.TransactionManager.StartTransaction())
{
try
{
BlockTableRecord currentSpace = transaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

// If the current space is not a block record, nothing is appended, yet the transaction commits and
// the entity's Id is returned as it stands.
if(currentSpace != null)
{
currentSpace.AppendEntity(entity);
transaction.AddNewlyCreatedDBObject(entity, true);
}

transaction.Commit();
return entity.Id;
}
catch(Exception exception)
{
transaction.Abort();
// The failure is rethrown to the caller with the original exception kept as inner exception.
throw new Exception("computername" + exception.Message, exception);
}
}
}





[MethodImpl(MethodImplOptions.NoInlining)]
public static Point3d Position(Extents3d extents3D, string position)
{
// Any key not listed below returns this default point, the origin.
Point3d point3D = new Point3d();

// Half the box width and height. Example box (0,0)-(10,4) gives 5 and 2, so "S" is (5,0), "N"
// (5,4), "Center" (5,2), "SW" (0,0), "Position7" (10,4).
double offsetWidth  = (extents3D.MaxPoint.X - extents3D.MinPoint.X) / 2;
double offsetHeight = (extents3D.MaxPoint.Y - extents3D.MinPoint.Y) / 2;

switch (position)
{
						case "S":
							point3D = new Point3d(extents3D.MinPoint.X + offsetWidth, extents3D.MinPoint.Y, 0);
							break;

						case "N":
							point3D = new Point3d(extents3D.MinPoint.X + offsetWidth, extents3D.MaxPoint.Y, 0);
							break;

						case "SW":
							point3D = new Point3d(extents3D.MinPoint.X, extents3D.MinPoint.Y, 0);
							break;

						case "W":
							// "W" and "E" both use the minimum X; with the box above "W" is
							// (0,-0.2) and "E" is (0,4.2). The keys are compared case-sensitively
							// and Z is always 0.
							point3D = new Point3d(extents3D.MinPoint.X, extents3D.MinPoint.Y - 0.2, 0);
							break;

						case "E":
							point3D = new Point3d(extents3D.MinPoint.X, extents3D.MaxPoint.Y + 0.2, 0);
							break;

						case "Center":
							point3D = new Point3d(extents3D.MinPoint.X + offsetWidth, extents3D.MinPoint.Y + offsetHeight, 0);
							break;

						case "Position7":
							point3D = new Point3d(extents3D.MaxPoint.X, extents3D.MaxPoint.Y, 0);
							break;

						default:
							break;

    }

    return point3D;
}





[MethodImpl(MethodImplOptions.NoInlining)]
public static void Synchronisieren(BlockTableRecord blockTableRecord)
{
    Database database = HostApplicationServices.WorkingDatabase;

    using(Transaction transaction = database.TransactionManager.StartTransaction())
    { 
        try 
        { 	
            // Every block reference is checked against every attribute definition of the block, so
            // the cost grows with references times entities.
            foreach(ObjectId blockReferenceId in blockTableRecord.GetBlockReferenceIds(false, false))
            {
                foreach (ObjectId objectId in blockTableRecord)
                {
                    DBObject dBObject = transaction.GetObject(objectId, OpenMode.ForWrite);

                    if(dBObject is AttributeDefinition)
                    {
                        AttributeDefinition attributeDefinition = dBObject as AttributeDefinition;

                        // Only tags missing on the reference are added, so running this again adds
                        // nothing twice.
                        if(LHBlockReference.ContainsAttributeDefinition(ObjektID.Gib(blockReferenceId), attributeDefinition.Tag) == false)
                        LHAttributeReference.Add(ObjektID.Gib(blockReferenceId), attributeDefinition);
                    }
                }
            }

            transaction.Commit();
        }
        catch(Exception exception) 
        { 
            transaction.Abort();

            // Errors are logged and the whole synchronization is rolled back.
            Fehler.Info(exception.Message + "CAD » Rückfrage in den Unterlagen ob die Folge der Parameter richtig ist.", exception, true);
        }
	} 
}
}
}
