/*
 * Inserts test rectangles into the current drawing space: closed four-vertex polylines, each
 * filled with a hatch on a named layer. The string overload reads a count and only acts on 1 or
 * 100; for 100 it lays out a 10 by 10 grid and calls the geometric overload once per rectangle, so
 * each rectangle gets its own transaction. EinfügenRechteckEineTransaktion builds a reihe by
 * spalte grid of fixed 500 by 900 rectangles in one transaction and links them all to one shared
 * hatch. Both grid paths switch the used layers with Layer.Setze afterwards and refresh the
 * drawing.
 */
using System;
using System.Runtime.CompilerServices;

using Sollavex.CAD.EngineDWG.Elemente.Reinigen;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Gemeinsam.Logbuch;

using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente
{

internal class RechteckTest : CADeditorBasis
{

[MethodImpl(MethodImplOptions.NoInlining)]
public void EinfügenRechteck(string anzahl) // Achtung nur für Testphasen
{
if(!IstCADeditorInitialisiert())
return;

// A count that does not parse or is zero or negative skips the insert, but the drawing is still
// refreshed below.
if(int.TryParse(anzahl, out int _anzahl) && _anzahl > 0)
{            
double einfügePunktX = 3000;
double einfügePunktY = 13000;

string layer = "Umriss";

switch (_anzahl)
{
                // One rectangle, 500 wide and 900 high, with its lower left corner at (3000,
                // 13000).
                case 1:
                    EinfügenRechteck(500, 900, new Point3d(einfügePunktX, einfügePunktY, 0),
                        Color.FromColorIndex(ColorMethod.ByLayer, 256), Color.FromRgb(0, 0, 255), layer);

                    Layer.Setze("Umriss", true, false, false);
                    break;

                // Only exactly 100 builds the grid; any other positive count matches no case and
                // inserts nothing.
                case 100:
				// Grid step is 750 in X (500 width plus 250 gap) and 1250 in Y (900 height plus
				// 350 gap), so the last rectangle starts at (9750, 24250).
				for (int i = 0; i < 10; i++)
				{
					for (int j = 0; j < 10; j++)
					{
						EinfügenRechteck(500, 900, new Point3d(einfügePunktX, einfügePunktY, 0),
						Color.FromColorIndex(ColorMethod.ByLayer, 256), Color.FromRgb(0, 0, 255), layer);

						einfügePunktX += 750;

						// Only the first rectangle lands on "Umriss"; from the second call on the
						// layer is "G_Fundament", so 99 rectangles go there.
						layer = "G_Fundament";
					}
					// X resets to the first column before the next row moves up.
					einfügePunktX = 3000;
					einfügePunktY += 1250;
				}

                Layer.Setze("Umriss", true, false, false);
                Layer.Setze("G_Fundament", true, false, false);
                break;
}
}
			// Runs on every call that gets past the initialization check, whether or not anything
			// was inserted.
			Zeichnung.Aktualisiere(true);

}



/// <summary>
/// Zeichnen eines Rechtecks mit Schraffur.
/// </summary>
/// <param name="breite"> Es wird die Breite des Rechteck in mm übergeben</param>
/// <param name="höhe"> Es wird die Höhe des Rechteck in mm übergeben</param>
/// <param name="einfügePunkt"> Es wird der Einfügepunkt des Rechtecks in einem Point3d übergeben.</param>
/// <param name="farbe"> Der Umriss des Rechteck wird mit der übergebenen Farbe gezeichnet.</param>
/// <param name="hintergrundFarbe"> Farbe der Schraffur.</param>
/// <param name="layerName"> Layer des Rechtecks und der Schraffur.</param>
[MethodImpl(MethodImplOptions.NoInlining)]
public void EinfügenRechteck(double breite, double höhe, Point3d einfügePunkt, Color farbe, Color hintergrundFarbe, string layerName)
{
if(!IstCADeditorInitialisiert())
return;

Database database = HostApplicationServices.WorkingDatabase;

using(Transaction transaction = database.TransactionManager.StartTransaction())
{
try  
{
// If the current space cannot be opened as a writable block record, nothing is drawn but the
// transaction still commits.
BlockTableRecord currentSpace = transaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

if((currentSpace != null) && (currentSpace.IsWriteEnabled == true))
{
Polyline polyline = new Polyline {Closed = true};

// Vertices run counterclockwise from the lower right corner; Closed adds the edge back to the
// first vertex.
polyline.AddVertexAt(0, new Point2d(einfügePunkt.X + breite, einfügePunkt.Y), 0, 0, 0); // eL
polyline.AddVertexAt(1, new Point2d(einfügePunkt.X + breite, einfügePunkt.Y + höhe), 0, 0, 0); // oL
polyline.AddVertexAt(2, new Point2d(einfügePunkt.X, einfügePunkt.Y + höhe), 0, 0, 0); // oR
polyline.AddVertexAt(3, new Point2d(einfügePunkt.X, einfügePunkt.Y), 0, 0, 0); // eR

if((farbe != null))
polyline.Color = farbe;

				// Creates the layer if it does not exist yet, so any layer name can be passed.
				ObjektID layerID = Layer.GibOderErzeuge(layerName);
                polyline.LayerId = layerID.GibObjectID();				

				ObjectId addedEntityId = currentSpace.AppendEntity(polyline);
				transaction.AddNewlyCreatedDBObject(polyline, true);

                // The space goes back to read access before the hatch step, which receives only
                // the polyline's ID.
                currentSpace.DowngradeOpen();
                // The hatch color is handed over as the text of the Color value, not as the Color
                // object.
                Schraffur.FügeEin(ObjektID.Gib(addedEntityId), hintergrundFarbe.ToString(), layerName);
            }

            transaction.Commit();
		}
        catch (Exception exception)
        {
            // Errors are logged and the transaction aborted, so a failed hatch also drops the
            // polyline.
            Fehler.Info("CAD »" + exception);
            transaction.Abort();
        }
}

}





[MethodImpl(MethodImplOptions.NoInlining)]
public void EinfügenRechteckEineTransaktion(int reihe, int spalte)
{
if(!IstCADeditorInitialisiert())
return;

if(reihe > 0 && spalte > 0)
{

double einfügePunktX = 3000;
double einfügePunktY = 13000;

string layer = "G_Fundament";

// ByLayer makes the outline take the layer's color; the hatch is pure blue.
Color farbe = Color.FromColorIndex(ColorMethod.ByLayer, 256);
Color schraffurFarbe = Color.FromRgb(0, 0, 255);

Database database = HostApplicationServices.WorkingDatabase;

using(Transaction transaction = database.TransactionManager.StartTransaction())
{
try
{
BlockTableRecord currentSpace = transaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

if((currentSpace != null) && (currentSpace.IsWriteEnabled == true))
{
ObjektID layerID = Layer.GibOderErzeuge(layer);
Polyline polyline = new Polyline(){Closed = true};

polyline.AddVertexAt(0, new Point2d(einfügePunktX + 500, einfügePunktY), 0, 0, 0); // eL
polyline.AddVertexAt(1, new Point2d(einfügePunktX + 500, einfügePunktY + 900), 0, 0, 0); // oL
polyline.AddVertexAt(2, new Point2d(einfügePunktX, einfügePunktY + 900), 0, 0, 0); // oR
polyline.AddVertexAt(3, new Point2d(einfügePunktX, einfügePunktY), 0, 0, 0); // eR

if((farbe != null))
polyline.Color = farbe;

polyline.LayerId = layerID.GibObjectID();
layer = "G_Fundament";

// One hatch object is created once and every rectangle of the grid is added to it as a boundary.
ObjektID schraffurID = Schraffur.Erzeuge(schraffurFarbe, layer, "19062");

for (int i = 0; i < reihe; i++)
{
for (int j = 0; j < spalte; j++)
{
// The points are set again on each pass because from the second pass on the polyline is a clone of
// the previous one with its old coordinates.
polyline.SetPointAt(0, new Point2d(einfügePunktX + 500, einfügePunktY)); // eL
polyline.SetPointAt(1, new Point2d(einfügePunktX + 500, einfügePunktY + 900)); // oL
polyline.SetPointAt(2, new Point2d(einfügePunktX, einfügePunktY + 900)); // oR
polyline.SetPointAt(3, new Point2d(einfügePunktX, einfügePunktY)); // eR

ObjectId addedEntityId = currentSpace.AppendEntity(polyline);
transaction.AddNewlyCreatedDBObject(polyline, true);

// Read access while the hatch takes the new boundary, then write access again for the next
// AppendEntity.
currentSpace.DowngradeOpen();
Schraffur.FügeEin(schraffurID, ObjektID.Gib(addedEntityId));
currentSpace.UpgradeOpen();

// The appended polyline now belongs to the database, so the next rectangle starts from a fresh
// copy carrying the same layer, color and closed flag.
polyline = (Polyline)polyline.Clone();
einfügePunktX += 750;
}

einfügePunktX = 3000;
einfügePunktY += 1250;
}

}

transaction.Commit();
}
catch (Exception exception)
{
Fehler.Info("CAD »" + exception);
transaction.Abort();
}
}

// Layer switching runs after the transaction, including when it was aborted.
Layer.Setze("Umriss", true, false, false);
Layer.Setze("G_Fundament", true, false, false);
}
Zeichnung.Aktualisiere(true);
}
}
}
