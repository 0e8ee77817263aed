/*
 * Reads and adds attribute definitions of a block definition. Liste collects the existing
 * definitions; the BlockTableRecord overload of Add checks for a tag and only then calls the
 * ObjektID overload, which appends a new empty definition that copies text style, color and height
 * from a definition already in the block.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Gemeinsam.Logbuch;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente.Reinigen
{
internal class LHAttributeDefinition
{

[MethodImpl(MethodImplOptions.NoInlining)]
public static ArrayList Liste(BlockTableRecord blockTableRecord)
{
Database database = HostApplicationServices.WorkingDatabase;

using(Transaction transaction = database.TransactionManager.StartTransaction())
{
ArrayList attributeDefinitionArrayList = new ArrayList();

try 
{
foreach(ObjectId objectId in blockTableRecord)
{
Entity entity = (Entity)transaction.GetObject(objectId, OpenMode.ForWrite);

// Every entity of the block is opened for write, but only attribute definitions go into the list.
if(entity is AttributeDefinition)
attributeDefinitionArrayList.Add(entity); 
}

transaction.Commit();
}
catch(Exception exception) 
{
transaction.Abort();
Fehler.Info(exception.Message, exception, true);
}

// On an error the list holds whatever was collected before the failure, possibly nothing.
return attributeDefinitionArrayList;
}
}





[MethodImpl(MethodImplOptions.NoInlining)]
public static void Add(BlockTableRecord blockTableRecord, string newItem, string layerName)
{
Database database = HostApplicationServices.WorkingDatabase;

using(Transaction transaction = database.TransactionManager.StartTransaction())
{
try 
{
bool createItem = true;

foreach(ObjectId objectId in blockTableRecord)
{
DBObject dBObject = transaction.GetObject(objectId, OpenMode.ForWrite);

if(dBObject is AttributeDefinition)
{
AttributeDefinition attributeDefinition = dBObject as AttributeDefinition;

// Tag comparison is exact and case-sensitive.
if(attributeDefinition.Tag == newItem)
createItem = false;
}
}

// The lookup transaction commits before the add starts, so the add runs with its own transaction.
transaction.Commit();

if(createItem == true)
Add(ObjektID.Gib(blockTableRecord.Id), newItem, layerName);
}
catch(Exception exception) 
{
Fehler.Info(exception.Message, exception, true);

transaction.Abort();
}
}
}





[MethodImpl(MethodImplOptions.NoInlining)]
public static void Add(ObjektID objectId, string newItem, string layerName)
{
Database database = HostApplicationServices.WorkingDatabase;

using(Transaction transaction = database.TransactionManager.StartTransaction())
{
AttributeDefinition defaultAttributeDefinition = new AttributeDefinition();
// Without any definition in the block, this default object is the template, so style, color and
// height come from a fresh AttributeDefinition.
AttributeDefinition attributeDefinition = defaultAttributeDefinition;

try 
{
BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(objectId.GibObjectID(), OpenMode.ForWrite);

if (blockTableRecord.HasAttributeDefinitions)
{
foreach (ObjectId _objectId in blockTableRecord)
{
DBObject dBObject = transaction.GetObject(_objectId, OpenMode.ForWrite);

if(dBObject is AttributeDefinition)
attributeDefinition = (AttributeDefinition)dBObject;
}
}

				Layer.Erzeuge(layerName);

				ObjektID layerID = Layer.GibID(layerName);

				// If the layer ID is not valid nothing is appended and no Commit runs, so
				// disposing the transaction drops the work.
				if(Layer.IstGültig(layerID) == true)
				{
					AttributeDefinition _attributeDefinition = new AttributeDefinition
					{
						Position = new Point3d(0, 0, 0),
						TextStyleId = attributeDefinition.TextStyleId,
						Color = attributeDefinition.Color,
						Height = attributeDefinition.Height,
						LayerId = layerID.GibObjectID(),
						Tag = newItem,
						TextString = ""
					};

					blockTableRecord.AppendEntity(_attributeDefinition);
					transaction.AddNewlyCreatedDBObject(_attributeDefinition, true);
					transaction.Commit();
				}
}
catch(Exception exception) 
{
    Fehler.Info(exception.Message, exception, true);
    transaction.Abort();
}
finally
{
    // The template created here is never added to the database, so it is disposed in every case.
    defaultAttributeDefinition.Dispose();
}
}
}
}
}
