/*
 * Represents one grip of a DWG entity and draws it as a small filled polygon in eye coordinates.
 * Each constructor stores the grip point, a subentity path (a one-element path built from an
 * ObjectId, or a full path), optional Teigha grip data, and a grip manager. The manager supplies
 * the colours, the size in pixels, the base and last drag points and the model render type.
 * SubSetAttributes picks the colour from Status, and SubViewportDraw builds the outline, rotates
 * it by Winkel and places it at the possibly drag-shifted point.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
	internal class GripData : DrawableImp
	{
		//--Abschnittsbeginn: Instanzeigenschaft----------------------------------
		public Teigha.DatabaseServices.GripData.DrawType Status { get; set; }
		public bool Invisible { get; set; }
		public bool Shared { get; set; }
		public GriffInfo.GriffTyp Typ { get; set; }
		/// <summary>
		/// Used in radians by WinkelGriff, which adds a quarter turn to it before rotating the
		/// outline.
		/// </summary>
		public double Winkel { get; set; }
		public double Länge { get; set; }
		public Point3d Punkt1 { get; set; }
		public Point3d Punkt2 { get; set; }
		public int Punkt1Index { get; set; }
		public int Punkt2Index { get; set; }
		public int Index { get; set; }
		public Point3d Point { get; private set; }
		public Teigha.DatabaseServices.GripData Data { get; private set; }
		/// <summary>
		/// Takes the last id of the path, which is the innermost object; for the ObjectId
		/// constructors this is the id that was passed in.
		/// </summary>
		public ObjectId EntityId
		{
			get
			{
				ObjectId[] array = this._subentityPath.GetObjectIds();
				return array[array.Length - 1];
			}
		}
		public FullSubentityPath SubentityPath
		{
			get
			{
				return this._subentityPath;
			}
		}
		//--Abschnittsende: Instanzeigenschaft------------------------------------
		//--Abschnittsbeginn: Instanzkonstruktor----------------------------------
		public GripData()
		{
			this.Status = Teigha.DatabaseServices.GripData.DrawType.WarmGrip;
			this.Invisible = false;
			this.Shared = false;
			this.Point = Point3d.Origin;
			this._subentityPath = default(FullSubentityPath);
			this._gripManager = null;
			this.Data = null;
			this.Typ = GriffInfo.GriffTyp.Objektgriff;
		}
		/// <summary>
		/// Every constructor starts the grip as a visible, unshared WarmGrip. Only this overload
		/// and the FullSubentityPath one keep pData, and ComputeDragPoint needs pData before it can
		/// move the grip with a drag.
		/// </summary>
		public GripData(ObjectId id, Teigha.DatabaseServices.GripData pData, Point3d pt, GripManagerBasis pGripManager, GriffInfo.GriffTyp typ)
		{
			this.Status = Teigha.DatabaseServices.GripData.DrawType.WarmGrip;
			this.Invisible = false;
			this.Shared = false;
			this.Point = pt;
			this.Data = pData;
			this._subentityPath = new FullSubentityPath(new ObjectId[]
			{
				id
			}, SubentityId.Null);
			this._gripManager = pGripManager;
			this.Typ = typ;
		}
		public GripData(ObjectId id, Point3d pt, GripManagerBasis pGripManager, GriffInfo.GriffTyp typ)
		{
			this.Status = Teigha.DatabaseServices.GripData.DrawType.WarmGrip;
			this.Invisible = false;
			this.Shared = false;
			this.Point = pt;
			this._subentityPath = new FullSubentityPath(new ObjectId[]
			{
				id
			}, SubentityId.Null);
			this._gripManager = pGripManager;
			this.Data = null;
			this.Typ = typ;
		}
		/// <summary>
		/// Also stores an angle, a length, and two points with their indices; of these, only Winkel
		/// takes part in drawing here.
		/// </summary>
		public GripData(ObjectId id, Point3d pt, GripManagerBasis pGripManager, GriffInfo.GriffTyp typ, double winkel, double länge, Point3d punkt1, Point3d punkt2, int punkt1Index, int punkt2Index)
		{
			this.Status = Teigha.DatabaseServices.GripData.DrawType.WarmGrip;
			this.Invisible = false;
			this.Shared = false;
			this.Point = pt;
			this._subentityPath = new FullSubentityPath(new ObjectId[]
			{
				id
			}, SubentityId.Null);
			this._gripManager = pGripManager;
			this.Data = null;
			this.Typ = typ;
			this.Winkel = winkel;
			this.Länge = länge;
			this.Punkt1 = punkt1;
			this.Punkt2 = punkt2;
			this.Punkt1Index = punkt1Index;
			this.Punkt2Index = punkt2Index;
		}
		/// <summary>
		/// Takes a complete path, so EntPath can report true when that path names a real subentity.
		/// </summary>
		public GripData(FullSubentityPath entPath, Teigha.DatabaseServices.GripData pData, Point3d pt, GripManagerObjektgriffe pGripManager, GriffInfo.GriffTyp typ)
		{
			this.Status = Teigha.DatabaseServices.GripData.DrawType.WarmGrip;
			this.Invisible = false;
			this.Shared = false;
			this.Point = pt;
			this.Data = pData;
			this._subentityPath = entPath;
			this._gripManager = pGripManager;
			this.Typ = typ;
		}
		//--Abschnittsende: Instanzkonstruktor------------------------------------
		//--Abschnittsbeginn: Instanzmethode--------------------------------------
		public bool EntPath()
		{
			// A path built from a single ObjectId with SubentityId.Null makes this false, because
			// both the IndexPtr test and the Null-type test fail.
			return this._subentityPath.SubentId.IndexPtr != IntPtr.Zero && this._subentityPath.SubentId.Type != SubentityType.Null;
		}
		public bool EntPath(out FullSubentityPath pPath)
		{
			pPath = this._subentityPath;
			return this.EntPath();
		}
		protected bool ComputeDragPoint(ref Point3d ptOverride)
		{
			// ptOverride always starts as Point; the drag offset is added only when Data exists,
			// Status is DragImageGrip and Data asks for it. Example: Point (10,10,0), BasePoint
			// (0,0,0), LastPoint (5,2,0) gives (15,12,0) and returns true.
			ptOverride = new Point3d(this.Point.X, this.Point.Y, this.Point.Z);
			if (null != this.Data && this.Status == Teigha.DatabaseServices.GripData.DrawType.DragImageGrip && this.Data.DrawAtDragImageGripPoint)
			{
				ptOverride += this._gripManager.LastPoint - this._gripManager.BasePoint;
				return true;
			}
			return false;
		}
		protected override int SubSetAttributes(DrawableTraits traits)
		{
			if (this.Invisible)
			{
				// An invisible grip returns early, so no colour is assigned.
				return AttributesFlags.DrawableIsInvisible.GetHashCode();
			}
			SubEntityTraits subEntityTraits = traits as SubEntityTraits;
			if (subEntityTraits != null)
			{
				// HotGrip and DragImageGrip share the hot colour; any other status leaves the
				// trait colour unchanged.
				switch (this.Status)
				{
					case Teigha.DatabaseServices.GripData.DrawType.WarmGrip:
						subEntityTraits.TrueColor = this._gripManager.GRIPCOLOR;
						break;
					case Teigha.DatabaseServices.GripData.DrawType.HotGrip:
					case Teigha.DatabaseServices.GripData.DrawType.DragImageGrip:
						subEntityTraits.TrueColor = this._gripManager.GRIPHOT;
						break;
					case Teigha.DatabaseServices.GripData.DrawType.HoverGrip:
						subEntityTraits.TrueColor = this._gripManager.GRIPHOVER;
						break;
				}
			}
			return AttributesFlags.DrawableNone.GetHashCode();
		}
		protected override void SubViewportDraw(ViewportDraw vd)
		{
			Point3d point3d = default(Point3d);
			this.ComputeDragPoint(ref point3d);
			using (Teigha.GraphicsInterface.Viewport viewport = vd.Viewport)
			{
				GripData.ScreenPointHolder screenPoint;
				// With no model, or a RenderType whose hash code is below 2, the point is moved
				// back along the view direction by its dot product with it. Example: camera at the
				// origin, direction (0,0,1), point (3,4,7) gives (3,4,0).
				if (this._gripManager.Model == null || this._gripManager.Model.RenderType.GetHashCode() < 2)
				{
					Vector3d viewDirection = viewport.ViewDirection;
					Point3d cameraLocation = viewport.CameraLocation;
					double value = (point3d - cameraLocation).DotProduct(viewDirection);
					point3d -= viewDirection * value;
				}
				// Converts GRIPSIZE from pixels to world units, measured at Point rather than at
				// the drag-shifted point. Example: GRIPSIZE 5 at 10 pixels per unit gives 0.5, and
				// its length after the eye transform becomes the half-size of the outline.
				Point2d numPixelsInUnitSquare = viewport.GetNumPixelsInUnitSquare(this.Point);
				Vector3d vector3d = new Vector3d(this._gripManager.GRIPSIZE / numPixelsInUnitSquare.X, 0.0, 0.0);
				vector3d = vector3d.TransformBy(viewport.WorldToEyeTransform);
				double length = vector3d.Length;
				// The centre in eye coordinates; WinkelGriff adds each rotated corner offset to
				// it.
				screenPoint.ptOnScreen = point3d.TransformBy(viewport.WorldToEyeTransform);
				using (SubEntityTraits subEntityTraits = vd.SubEntityTraits)
				{
					// Set before PolygonEye so that the outline is drawn filled rather than as an
					// outline only.
					subEntityTraits.FillType = FillType.FillAlways;
				}
				List<Vector3d> list = new List<Vector3d>();
				// ObjektgriffMitte gets the outline that is half as wide as it is tall; every
				// other type gets a square with side 2 × length.
				if (this.Typ == GriffInfo.GriffTyp.ObjektgriffMitte)
				{
					list = this.QuadratErstellen(length);
				}
				else
				{
					list = this.RechteckErstellen(length);
				}
				Point3dCollection collection = new Point3dCollection();
				foreach (Vector3d source in list)
				{
					// Each corner is rotated about the centre and then translated to the screen
					// point, so the polygon comes out already in eye coordinates.
					Vector3d vector3d2 = this.WinkelGriff(source, ref screenPoint);
					collection.Add(new Point3d(vector3d2.X, vector3d2.Y, vector3d2.Z));
				}
				vd.Geometry.PolygonEye(collection);
			}
		}
		/// <summary>
		/// Corners run counter-clockwise from the lower left, each at ±numPix on both axes.
		/// </summary>
		private List<Vector3d> RechteckErstellen(double numPix)
		{
			return new List<Vector3d>
			{
				new Vector3d(-numPix, -numPix, 0.0),
				new Vector3d(numPix, -numPix, 0.0),
				new Vector3d(numPix, numPix, 0.0),
				new Vector3d(-numPix, numPix, 0.0)
			};
		}
		/// <summary>
		/// Before rotation this outline is numPix wide and 2 × numPix tall.
		/// </summary>
		private List<Vector3d> QuadratErstellen(double numPix)
		{
			return new List<Vector3d>
			{
				new Vector3d(-numPix / 2.0, -numPix, 0.0),
				new Vector3d(numPix / 2.0, -numPix, 0.0),
				new Vector3d(numPix / 2.0, numPix, 0.0),
				new Vector3d(-numPix / 2.0, numPix, 0.0)
			};
		}
		private Vector3d WinkelGriff(Vector3d pt, ref GripData.ScreenPointHolder screenPoint)
		{
			Vector3d vector3d = new Vector3d(0.0, 0.0, 1.0);
			// Adding π/2 means that with Winkel 0 the tall axis lies along X. Example: corner
			// (0.25,0.5) becomes (-0.5,0.25).
			pt = pt.RotateBy(this.Winkel + 1.5707963267948966, vector3d);
			return pt + new Vector3d(screenPoint.ptOnScreen.X, screenPoint.ptOnScreen.Y, screenPoint.ptOnScreen.Z);
		}
		//--Abschnittsende: Instanzmethode----------------------------------------
		//--Abschnittsbeginn: Instanzfeld-----------------------------------------
		protected FullSubentityPath _subentityPath;
		/// <summary>
		/// Shared by all grips of one manager; every draw call reads colours, GRIPSIZE, the drag
		/// points and Model from it.
		/// </summary>
		protected readonly GripManagerBasis _gripManager;
		//--Abschnittsende: Instanzfeld-------------------------------------------
		//--Abschnittsbeginn: Instanzstruktur-------------------------------------
		private struct ScreenPointHolder
		{
			//--Abschnittsbeginn: Instanzfeld---------------------------------
			public Point3d ptOnScreen;
			//--Abschnittsende: Instanzfeld-----------------------------------
		}
		//--Abschnittsende: Instanzstruktur-------------------------------------
	}
}
