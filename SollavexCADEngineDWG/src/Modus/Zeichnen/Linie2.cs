/*
 * Draws a multiline whose segments follow successive left clicks, with each click appending a
 * vertex to the same Mline entity. Activation defines two multiline styles in the database's style
 * dictionary: one with two colored elements for the real line, and one in a grey preview color.
 * Activation also resets both ids. While the mouse moves, the preview is removed and redrawn as a
 * separate temporary Mline in the preview style. A click draws with IstVorschau false; this
 * creates the real Mline once and afterwards opens it through LinieId and extends it. Only a right
 * click ends the mode, and deactivation removes the preview and clears both ids.
 */
using System;
using System.Windows.Forms;

using Teigha.DatabaseServices;

using Sollavex.Gemeinsam.Logbuch;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using LinieApi = Sollavex.CAD.EngineDWG.Elemente.Linie;
using PunktApi = Sollavex.CAD.EngineDWG.Elemente.Punkt;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    class Linie2 : ZeichnenBasis
    {
        #region Fields

        protected System.Drawing.Point Punkt;

        protected string AktiverStil { get; set; }
        protected double LinienAbstand { get; set; }

        protected ObjektID LinieId { get; set; }

        #endregion

        #region Methods

        protected override void BeiAktivierung()
        {
            // LinienAbstand must be set before DefiniereStil runs, because it becomes the offset
            // of each style's first element. With 5, the two elements of a style lie 5 units
            // apart.
            LinienAbstand = 5;

            Farbe.Setze(50, 80, 255);
            VorschauFarbe.Setze(200, 200, 200);

            AktiverStil = Schluessel.G.e7C70;

            DefiniereStil(Schluessel.G.e7C70, Schluessel.G.dc873, new Farbe(50, 80, 255), new Farbe(255, 50, 80));
            DefiniereStil(Schluessel.G.a688b, Schluessel.G.df6c3, VorschauFarbe, VorschauFarbe);

            // The fresh LinieId sends the first real draw of this activation into the create
            // branch of Zeichne, instead of extending a line from an earlier activation.
            LinieId = new ObjektID();
            VorschauLinieId = new ObjektID();

            base.BeiAktivierung();
        }

        protected override void BeiDeaktivierung()
        {
            LöscheVorschau();
            LinieId = null;
            VorschauLinieId = null;

            base.BeiDeaktivierung();
        }

        public void DefiniereStil(string name, string beschreibung, Farbe farbe1, Farbe farbe2)
        {
            // The style dictionary is opened for write outside a transaction and is disposed in
            // the finally block after the style is stored.
            DBDictionary dictionary = (DBDictionary)CADengineService.GibSingleton().DataBase.MLStyleDictionaryId.GetObject(OpenMode.ForWrite);

            try
            {
                using (MlineStyle mlistyle = new MlineStyle())
                {
                    mlistyle.Name = name;
                    mlistyle.Description = beschreibung;
                    mlistyle.ShowMiters = false;
                    mlistyle.StartSquareCap = false;
                    mlistyle.EndSquareCap = false;

                    using (LinetypeTable lttbl = (LinetypeTable)CADengineService.GibSingleton().DataBase.LinetypeTableId.GetObject(OpenMode.ForRead))
                    {
                        ObjectId ltid = lttbl[Schluessel.G.c1f8d];
                        // Both elements share the linetype found under this key. The first element
                        // is offset by LinienAbstand and the second lies on the center at offset
                        // 0, each in its own color.
                        mlistyle.Elements.Add(new MlineStyleElement(LinienAbstand, farbe1.GibColor(), ltid), true);
                        mlistyle.Elements.Add(new MlineStyleElement(0, farbe2.GibColor(), ltid), true);
                    }

                    // SetAt stores the style under its name, so defining the same name again
                    // replaces the dictionary entry.
                    dictionary.SetAt(name, mlistyle);
                }
            }
            finally
            {
                if (dictionary != null)
                {
                    dictionary.Dispose();
                }
            }

        }

        public override void ZeichneVorschau(System.Drawing.Point punkt)
        {
            IstVorschau = true;

            // The style is switched only for the preview draw and then restored, so real segments
            // always get the main style.
            AktiverStil = Schluessel.G.a688b;
            VorschauLinieId = Zeichne(punkt);
            AktiverStil = Schluessel.G.e7C70;
        }

        protected override ObjektID Zeichne(System.Drawing.Point punktAlt, System.Drawing.Point punkt)
        {
            // A preview always starts from a new id and so always creates a new temporary Mline. A
            // real draw reuses LinieId, which holds the line being extended.
            ObjektID id = IstVorschau ? new ObjektID() : LinieId;

            Database db = HostApplicationServices.WorkingDatabase;

            using (Transaction transaction = db.TransactionManager.StartTransaction())
            {
                try
                {
                    PunktApi p1 = PunktApi.GibWCS(punktAlt.X, punktAlt.Y);
                    PunktApi p2 = PunktApi.GibWCS(punkt.X, punkt.Y);

                    // Create branch: a new Mline is added to the current space inside this
                    // transaction, with its layer and the active style from the dictionary.
                    if (id.IstNull)
                    {
                        BlockTableRecord record = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

                        if (record != null && record.IsWriteEnabled)
                        {
                            Mline erzeugteMline = new Mline();
                            erzeugteMline.SetDatabaseDefaults(db);

                            erzeugteMline.LayerId = LayerId.GibObjectID();

                            record.AppendEntity(erzeugteMline);
                            transaction.AddNewlyCreatedDBObject(erzeugteMline, true);

                            DBDictionary dictMliStyle = (DBDictionary)db.MLStyleDictionaryId.GetObject(OpenMode.ForRead);

                            erzeugteMline.Style = dictMliStyle.GetAt(AktiverStil);

                            // The preview Mline gets exactly two vertices: the start point p1
                            // here, and the cursor point p2 below.
                            if (IstVorschau)
                            {
                                erzeugteMline.AppendSegment(p1.GibPoint3d());
                            }

                            else
                            {
                                // A newly created Mline has no vertices, so p1 is appended as the
                                // start before p2.
                                if (erzeugteMline.NumberOfVertices == 0)
                                {
                                    erzeugteMline.AppendSegment(p1.GibPoint3d());
                                }

                                // Stored so that the next click opens this Mline and only appends
                                // its new point.
                                LinieId = ObjektID.Gib(erzeugteMline.Id);
                            }

                            erzeugteMline.AppendSegment(p2.GibPoint3d());
                            id = ObjektID.Gib(erzeugteMline.Id);
                        }
                    }

                    else
                    {
                        // Extend branch: only p2 is appended, because the previous click's point
                        // is already the last vertex of the line.
                        var mline = (Mline)transaction.GetObject(id.GibObjectID(), OpenMode.ForWrite);

                        if (mline != null && mline.IsWriteEnabled)
                        {
                            mline.AppendSegment(p2.GibPoint3d());
                            id = ObjektID.Gib(mline.Id);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    // Errors are logged and the transaction is aborted, so a failed draw adds
                    // nothing to the database.
                    Fehler.Info(e, true);
                    transaction.Abort();
                }
            }

            return id;
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (IstErsterPunkt)
                    {
                        IstErsterPunkt = false;
                        Punkt = new System.Drawing.Point(e.X, e.Y);
                    }
                    else
                    {
                        // Cleared before each real draw, because ZeichneVorschau sets IstVorschau
                        // to true on every mouse move.
                        IstVorschau = false;
                        Zeichne(Punkt);
                    }

                    // Chains segments: the clicked point becomes the start point used for the next
                    // segment and its preview.
                    PunktAlt = Punkt;
                    break;

                case MouseButtons.Right:
                    BeendeModus();
                    break;
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Aktiv)
            {
                if (!IstErsterPunkt)
                {
                    Punkt = new System.Drawing.Point(e.X, e.Y);

                    if (IstRechtwinklig)
                    {
                        // Orthogonal lock: the axis with the smaller screen offset is pinned to
                        // PunktAlt, so each segment is horizontal or vertical.
                        if (Math.Abs(PunktAlt.X - e.X) < Math.Abs(PunktAlt.Y - e.Y))
                        {
                            Punkt.X = PunktAlt.X;
                        }
                        else
                        {
                            Punkt.Y = PunktAlt.Y;
                        }
                    }

                    LöscheVorschau();
                    ZeichneVorschau(Punkt);
                }
            }


        }
        #endregion
    }
}
