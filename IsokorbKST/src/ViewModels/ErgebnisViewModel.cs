/*
 * Turns the calculation results held by the model into bindable tables for a WPF result view. It
 * builds a transposed module-parameter table grouped by force type, one table per load case with a
 * module per row, and a table of end-plate design points. The constructor builds everything once
 * and then subscribes to the model's result-changed event. Every event rebuilds all four tables
 * and the four pass flags and replaces the CollectionViewSource properties, so bound views receive
 * new objects. Module values are read by property name through reflection, so each key array must
 * stay parallel to its header array and match real property names. Doubles pass through one shared
 * formatter that shows zero as a dash.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using IsokorbKST.Models;
using IsokorbKST.Models.Einheiten;
using IsokorbKST.Projekt;
using Ixlavio.Calculation.Isokorb.KST.Main.KstModulParameter;

namespace IsokorbKST.ViewModels
{
    /// <summary>
    /// Holds no calculation logic; it only reads _model and its KSTObject and reshapes the values
    /// into DataTables whose columns are all of type string.
    /// </summary>
    internal class ErgebnisViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Source of all displayed data; it is read again on every rebuild and never replaced after
        /// construction.
        /// </summary>
        private readonly Model _model;
        /// <summary>
        /// Backing fields for the pass flags, copied from the model in ErzeugeErgebnise; views bind
        /// to the public properties, not to the model directly.
        /// </summary>
        private bool          _nachweisLf1Ok;
        private bool          _nachweisLf2Ok;
        private bool          _nachweisStirnplatteOk;
        private bool          _nachweisMPOk;
        private bool          _schwingungNichtGut;

        private CollectionViewSource _ergebnisLF1;
        private CollectionViewSource _ergebnisLF2;
        private CollectionViewSource _ergebnisMP;
        private CollectionViewSource _ergebnisStirnplatte;

        /// <summary>
        /// Computed from the model on each get; no setter here raises a change for this name, so a
        /// binding sees a new value only when it reads the property again.
        /// </summary>
        public bool AlterNameSichtbar => _model.KSTObject.AltenNamenAnzeigen;

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged, unlike the
        /// Nachweis flags below.
        /// </summary>
        public bool SchwingungNichtGut
        {
            get { return _schwingungNichtGut; }
            set
            {
                _schwingungNichtGut = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter returns early on an equal value, so a rebuild that leaves this check
        /// unchanged raises no notification for it.
        /// </summary>
        public bool NachweisLf1OK
        {
            get => _nachweisLf1Ok;
            set
            {
                if (value.Equals(_nachweisLf1Ok))
                {
                    return;
                }

                _nachweisLf1Ok = value;
                OnPropertyChanged();
            }
        }

        public bool NachweisLf2OK
        {
            get => _nachweisLf2Ok;
            set
            {
                if (value.Equals(_nachweisLf2Ok))
                {
                    return;
                }

                _nachweisLf2Ok = value;
                OnPropertyChanged();
            }
        }

        public bool NachweisStirnplatteOK
        {
            get => _nachweisStirnplatteOk;
            set
            {
                if (value.Equals(_nachweisStirnplatteOk))
                {
                    return;
                }

                _nachweisStirnplatteOk = value;
                OnPropertyChanged();
            }
        }

        public bool NachweisMPOk
        {
            get => _nachweisMPOk;
            set
            {
                if (value.Equals(_nachweisMPOk))
                {
                    return;
                }

                _nachweisMPOk = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only the rebuild assigns this, and each rebuild creates a new CollectionViewSource, so
        /// the view rebinds to a fresh source instead of refreshing the old one.
        /// </summary>
        public CollectionViewSource ErgebnisLF1
        {
            get => _ergebnisLF1;
            private set
            {
                _ergebnisLF1 = value;
                OnPropertyChanged();
            }
        }

        public CollectionViewSource ErgebnisLF2
        {
            get => _ergebnisLF2;
            private set
            {
                _ergebnisLF2 = value;
                OnPropertyChanged();
            }
        }

        public CollectionViewSource ErgebnisMP
        {
            get => _ergebnisMP;
            private set
            {
                _ergebnisMP = value;
                OnPropertyChanged();
            }
        }

        public CollectionViewSource ErgebnisStirnplatte
        {
            get => _ergebnisStirnplatte;
            private set
            {
                _ergebnisStirnplatte = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Tables are built before the subscription, so the first view already has data; later
        /// results arrive through OnModelErgebnisGeändert.
        /// </summary>
        public ErgebnisViewModel(Model model)
        {
            _model = model;
            ErzeugeErgebnise();
            _model.ErgebnisGeändert += OnModelErgebnisGeändert;
        }
        
        /// <summary>
        /// Copies the flags first and then rebuilds every table; each assignment raises its own
        /// notification, so listeners can see updated flags before the tables follow.
        /// </summary>
        private void ErzeugeErgebnise()
        {
            NachweisLf1OK        = _model.NachweisLf1Ok;
            NachweisLf2OK        = _model.NachweisLf2Ok;
            NachweisStirnplatteOK = _model.NachweisStirnplatteOk;
            NachweisMPOk         = _model.NachweisMPOk;
            ErgebnisLF1          = CreateLastFallErgebnisViewSource(1);
            ErgebnisLF2          = CreateLastFallErgebnisViewSource(2);
            ErgebnisMP          = CreateModulParameterErgebnisViewSource();
            ErgebnisStirnplatte = CreateStirnplatteErgebnisViewSource();
            SchwingungNichtGut = _model.SchwingungNichtGut;
        }

        /// <summary>
        /// lastFall picks which of the two load-case lists is read from KSTObject; the resulting
        /// view is neither sorted nor grouped.
        /// </summary>
        private CollectionViewSource CreateLastFallErgebnisViewSource(int lastFall)
        {
            List<List<KstModulData>> ErgListe = null;
            if (lastFall == 1)
            {
                ErgListe = _model.KSTObject.GetAnschlussErgLf1Liste();
            }
            else if(lastFall == 2)
            {
                ErgListe = _model.KSTObject.GetAnschlussErgLf2Liste();
            }
            // No print culture is passed, so the table keeps its status columns for marking failed
            // checks on screen.
            DataTable ErgTable = CreateLastFallErgebnissDataTable(ErgListe, _model.EinheitenModel);
            CollectionViewSource ergViewSource = new CollectionViewSource();
            ergViewSource.Source = ErgTable;

            return ergViewSource;
        }

        private CollectionViewSource CreateModulParameterErgebnisViewSource()
        {
            List<List<KstModulData>> ErgListe = _model.KSTObject.KstModulParameter();
            DataTable ErgTable = CreateModulParameterErgebnissDataTable(ErgListe);
            CollectionViewSource ergViewSource = new CollectionViewSource();
            ergViewSource.Source = ErgTable;
            // Rows are grouped by the GroupIndex column, which holds translated group labels; the
            // name rows carry an empty label and so form their own group.
            ergViewSource.GroupDescriptions.Add(new PropertyGroupDescription("GroupIndex"));
            return ergViewSource;
        }

        private CollectionViewSource CreateStirnplatteErgebnisViewSource()
        {
            DataTable ErgTable = CreateStirnplatteErgebnissDataTable();
            CollectionViewSource ergViewSource = new CollectionViewSource();
            ergViewSource.Source = ErgTable;
            return ergViewSource;
        }

        /// <summary>
        /// Builds a transposed table: one row per parameter and one column per module, named by its
        /// outer and inner list position. Example: two inner lists of three modules give columns
        /// Reihe1Spalte1 to Reihe2Spalte3 after the text and group columns. An empty outer list
        /// yields just the two fixed columns and no rows. Every inner list needs at least as many
        /// entries as the first one, because the column count is taken from ModuleListe[0].
        /// </summary>
        public DataTable CreateModulParameterErgebnissDataTable(List<List<KstModulData>> ModuleListe)
        {
            DataTable Table = new DataTable();

            DataColumn ClmId;
            int ZeilenAnzahl = 0;
            int SpaltenAnzahl = 0;

            ZeilenAnzahl = ModuleListe.Count;
            if (ZeilenAnzahl > 0)
            {
                SpaltenAnzahl = ModuleListe[0].Count;
            }

            ClmId = new DataColumn();
            ClmId.DataType = System.Type.GetType("System.String");
            ClmId.ColumnName = "IsokorbTabelleText_Wert";
            Table.Columns.Add(ClmId);

            ClmId = new DataColumn();
            ClmId.DataType = System.Type.GetType("System.String");
            ClmId.ColumnName = "GroupIndex";
            Table.Columns.Add(ClmId);

            // Column names are 1-based; the value loop below builds the same names and subtracts
            // one to index the lists.
            for (int Zeilen = 1; Zeilen <= ZeilenAnzahl; Zeilen++)
            {
                for (int Spalten = 1; Spalten <= SpaltenAnzahl; Spalten++)
                {
                    ClmId = new DataColumn();
                    ClmId.DataType = System.Type.GetType("System.String");
                    ClmId.ColumnName = "Reihe" + Zeilen.ToString() + "Spalte" + Spalten.ToString();
                    Table.Columns.Add(ClmId);
                }
            }

            // HeaderTags, GroupIndizes and Keys are parallel by index, eighteen entries each; a
            // new parameter needs one entry in all three at the same position.
            string[] HeaderTags =
            {
                "ModName",
                "ModNameMitTragstufeAlt",
                "E1", "E2", "E3", "E4", "E5", "E6", "E7", "E8",
                "E9", "E10", "E11", "E12", "E13", "E14", "E15", "E16"
            };

            string[] GroupIndizes =
            {
                "", "",
                "Art", "Art", "Art", "Art", "Art",
                "Winkel", "Winkel",
                "Deck", "Deck", "Deck", "Deck", "Deck", "Deck", "Deck", "Deck", "Deck"
            };

            // Each key must name a public property of KstModulData, otherwise GetProperty returns
            // null and the GetValue call on it throws.
            string[] Keys =
            {
                "ModName",
                "ModNameMitTragstufeAlt",
                "M_Rdx_kal",
                "M_Rdx_kal_2ch",
                "M_Edxc_Querkraft",
                "F_Rdx_kal",
                "F_Rdz_kal",
                "F_Rdz_2ch",
                "F_Ed_Querkraft",
                "M_Edxc_kal",
                "M_Edxt_kal",
                "M_Edxc_kal_2ch",
                "M_Edxt_kal_2ch",
                "F_Edxc_kal",
                "F_Edxt_kal",
                "F_Edxc_kal_2ch",
                "F_Edxt_kal_2ch",
                "F_Edz_kal"
            };

            // Read once per build; when false the old-name row is skipped entirely, so the table
            // has 17 rows instead of 18.
            bool alteNamenAnzeigen = _model.KSTObject.AltenNamenAnzeigen;

            if (ZeilenAnzahl > 0)
            {
                // Serves only as the type source for reflection; values are always read from the
                // current module in the inner loop.
                KstModulData Modul = ModuleListe[0][0];

                for (int i = 0; i < HeaderTags.Length; i++)
                {
                    if (HeaderTags[i] == "ModNameMitTragstufeAlt" && !alteNamenAnzeigen)
                    {
                        continue;
                    }

                    DataRow NewTableRow = Table.NewRow();
                    NewTableRow["IsokorbTabelleText_Wert"] = GetSprachText(HeaderTags[i]);
                    NewTableRow["GroupIndex"] = ConvertGroupIndexToDesctiption(GroupIndizes[i]);

                    for (int ZeilenIndex = 1; ZeilenIndex <= ZeilenAnzahl; ZeilenIndex++)
                    {
                        for (int SpaltenIndex = 1; SpaltenIndex <= SpaltenAnzahl; SpaltenIndex++)
                        {
                            // Rebuilds the same 1-based column name that the column loop above
                            // created.
                            string Spaltenname = "Reihe" + ZeilenIndex.ToString() + "Spalte" + SpaltenIndex.ToString();
                            KstModulData ModulDaten = ModuleListe[ZeilenIndex - 1][SpaltenIndex - 1];
                            // The property is taken from the first module's type but read from the
                            // current module, so every module must be of that type or derived from
                            // it.
                            object Wert = Modul.GetType().GetProperty(Keys[i]).GetValue(ModulDaten);
                            string MusterName;

                            // Winkel rows keep one decimal and Deck rows none, and both show a
                            // zero double as a dash; Art rows use plain ToString without rounding.
                            // Example: 2.46 in a Winkel row shows as 2.5, and 0.0 shows as -. The
                            // decimal separator follows the current culture.
                            if (GroupIndizes[i] == "Winkel")
                            {
                                MusterName = ObjectToString(Wert, "#0.0", true);
                            }
                            else if (GroupIndizes[i] == "Deck")
                            {
                                MusterName = ObjectToString(Wert, "#0", true);
                            }
                            else
                            {
                                MusterName = Wert.ToString();
                            }

                            // Any cell whose text is exactly NaN is replaced by N.n.
                            if (MusterName == "NaN")
                            {
                                MusterName = "N.n.";
                            }

                            // The name rows drop the reflected value and take the name property of
                            // the module directly.
                            if (HeaderTags[i] == "ModName")
                            {
                                MusterName = ModulDaten.ModName;
                            }

                            if (HeaderTags[i] == "ModNameMitTragstufeAlt")
                            {
                                MusterName = ModulDaten.ModNameMitTragstufeAlt;
                            }

                            NewTableRow[Spaltenname] = MusterName;
                        }
                    }

                    Table.Rows.Add(NewTableRow);
                }
            }
            return Table;
        }

        /// <summary>
        /// Builds one row per design-point key, read by reflection from KSTObject itself rather
        /// than from a module. Three of the five column names are translated texts, so every later
        /// write to them calls GetSprachText with the same key again; the lookup must return the
        /// same text both times for the names to match.
        /// </summary>
        public DataTable CreateStirnplatteErgebnissDataTable()
        {
            DataTable StirnplatteResultTable = new DataTable();

            DataColumn ClmId = new DataColumn();
            ClmId.DataType = System.Type.GetType("System.String");
            ClmId.ColumnName = "GroupIndex";
            StirnplatteResultTable.Columns.Add(ClmId);

            ClmId = new DataColumn();
            ClmId.DataType = System.Type.GetType("System.String");
            ClmId.ColumnName = GetSprachText("GUI_Ergebnisse_Stirnplatte_Bemessungsstelle");
            StirnplatteResultTable.Columns.Add(ClmId);

            ClmId = new DataColumn();
            ClmId.DataType = System.Type.GetType("System.String");
            ClmId.ColumnName = GetSprachText("IsokorbTabelleText_Wert");
            StirnplatteResultTable.Columns.Add(ClmId);

            ClmId = new DataColumn();
            ClmId.DataType = System.Type.GetType("System.String");
            ClmId.ColumnName = GetSprachText("IsokorbTabelleText_Einheit");
            StirnplatteResultTable.Columns.Add(ClmId);

            ClmId = new DataColumn();
            ClmId.DataType = System.Type.GetType("System.String");
            ClmId.ColumnName = "IsokorbTabelleText_Nachweis";
            StirnplatteResultTable.Columns.Add(ClmId);

            // HeaderTags, Bemessungsstellen, Keys and Einheiten are parallel by index, eight
            // entries each.
            string[] HeaderTags =
            {
                "BemStelleKopf",
                "BemStelleStütze",
                "BemStelleDecke",
                "BemStelleMasseinheit",
                "BemStelleStützeAchse",
                "BemStelleStützeOberkannteStirnplatte",
                "BemStelleWerteZusammenstellung",
                "Nachweis"
            };

            string[] Bemessungsstellen =
            {
                "BemStelleKopf",
                "BemStelleStütze",
                "BemStelleDecke",
                "BemStelleMasseinheit",
                "BemStelleStützeAchse",
                "BemStelleStützeOberkannteStirnplatte",
                "BemStelleWerteZusammenstellung",
                ""
            };

            string[] Keys =
            {
                "BemStelKopf",
                "BemStelStütze",
                "BemStelDecke",
                "BemStelMasseinheit",
                "BemStelStützeAchse",
                "BemStelStützeOberkannteStirnplatte",
                "BemStelWerteZusammenstellung",
                "ItemStPlNachweisSTPLOK"
            };

            // The unit kind of a row also picks its number format: Laenge rows get two decimals,
            // all other rows none.
            EinheitenModel.EinheitGroesse[] Einheiten =
            {
                EinheitenModel.EinheitGroesse.Kraft,
                EinheitenModel.EinheitGroesse.Laenge,
                EinheitenModel.EinheitGroesse.Moment,
                EinheitenModel.EinheitGroesse.Laenge,
                EinheitenModel.EinheitGroesse.Moment,
                EinheitenModel.EinheitGroesse.Laenge,
                EinheitenModel.EinheitGroesse.KeineMitBindestrich,
                EinheitenModel.EinheitGroesse.KeineMitBindestrich
            };

            // Each pass builds exactly one row; the summary row also receives the pass mark below.
            for (int i = 0; i < Keys.Length; i++)
            {
                var ist = _model.KSTObject;
                string clmKey = Keys[i];
                string value = "";

                var row = StirnplatteResultTable.NewRow();
                // Columns[0] is the GroupIndex column, so it receives the translated header tag of
                // the row.
                row[StirnplatteResultTable.Columns[0].ColumnName] = GetSprachText(HeaderTags[i]);
                row[GetSprachText("GUI_Ergebnisse_Stirnplatte_Bemessungsstelle")] = KSTÜbersetzer.VersucheSprachOderNormTextZuÜbersetzen(Bemessungsstellen[i]);

                if (Einheiten[i] == EinheitenModel.EinheitGroesse.Laenge)
                {
                    // Example: 12.5 in a Laenge row shows as 12.50, while 12.7 in a Kraft row
                    // shows as 13. The last key reads a bool, which prints as True or False.
                    value = ObjectToString(ist.GetType().GetProperty(Keys[i]).GetValue(ist), "#0.00", true);
                }
                else
                {
                    value = ObjectToString(ist.GetType().GetProperty(Keys[i]).GetValue(ist), "#0", true);
                }

                row[GetSprachText("IsokorbTabelleText_Wert")] = value;

                // None of the eight entries is KEINE, so every row gets a unit text. The enum
                // value is cast to a list index, so the enum order must match the order of
                // EinheitenModel.Liste.
                if (Einheiten[i] != EinheitenModel.EinheitGroesse.KEINE)
                {
                    row[GetSprachText("IsokorbTabelleText_Einheit")] = _model.EinheitenModel.Liste[(int)Einheiten[i]].Content;
                }

                // The pass mark goes only on the summary row and only on failure; all other rows
                // leave this column empty.
                if (clmKey == "BemStelWerteZusammenstellung")
                {
                    bool check = ist.ItemStPlNachweisSTPLOK;
                    
                    if (check == false)
                    {
                        row["IsokorbTabelleText_Nachweis"] = "Nein";
                    }
                }

                StirnplatteResultTable.Rows.Add(row);
            }

            return StirnplatteResultTable;
        }

        /// <summary>
        /// Builds the load-case table: a leading unit row, then one row per module. CulturforPrint
        /// is only tested for null; any culture drops the status columns and marks, and values use
        /// the current culture either way. An empty outer list gives a table with columns but no
        /// rows.
        /// </summary>
        public static DataTable CreateLastFallErgebnissDataTable(List<List<KstModulData>> ModuleListe, EinheitenModel Einheiten, CultureInfo CulturforPrint = null)
        {
            string FormattedCRLF = System.Environment.NewLine;
            bool PrintCulture = CulturforPrint != null;

            DataTable Table = new DataTable();

            DataColumn ClmId;
            int ZeilenAnzahl = 0;
            int SpaltenAnzahl = 0;

            ZeilenAnzahl = ModuleListe.Count;
            if (ZeilenAnzahl > 0)
            {
                SpaltenAnzahl = ModuleListe[0].Count;
            }

            // HeaderTags, Keys, Ergebnisnamen, NachweisKeys and EinheitenAuswahl are parallel by
            // index. For E0 to E3 the Keys entry gives the first line of a cell and the
            // Ergebnisnamen entry the second line; NachweisKeys names the bool property whose
            // false value marks that cell.
            string[] HeaderTags =
            {
                "ModulId",
                "ModName",
                "Querkraft",
                "E0",
                "E1",
                "E2",
                "E3",
                "NachweisMod"
            };

            string[] Keys =
            {
                "ModId",
                "ModNameMitTragstufeAlt",
                "NimmtQuerkraftAuf",
                "M_Rdx_kal",
                "F_Rdx_kal",
                "F_Rdz_kal",
                "F_Rdz_2ch",
                "NachweisMod"
            };

            string[] Ergebnisnamen =
            {
                "ModId",
                "ModNameMitTragstufeAlt",
                "NimmtQuerkraftAuf",
                "M_Edxc_kal",
                "F_Edxc_kal",
                "F_Edz_kal",
                "F_Ed_Querkraft",
                "NachweisMod"
            };

            string[] NachweisKeys =
            {
                "",
                "",
                "",
                "M_Rdx_OK",
                "F_Rdx_OK",
                "F_Rdz_OK",
                "F_Rdz_2ch_OK",
                ""
            };

            EinheitenModel.EinheitGroesse[] EinheitenAuswahl =
            {
                EinheitenModel.EinheitGroesse.KEINE,
                EinheitenModel.EinheitGroesse.KEINE,
                EinheitenModel.EinheitGroesse.KEINE,
                EinheitenModel.EinheitGroesse.Kraft,
                EinheitenModel.EinheitGroesse.Kraft,
                EinheitenModel.EinheitGroesse.Kraft,
                EinheitenModel.EinheitGroesse.Kraft,
                EinheitenModel.EinheitGroesse.KeineMitBindestrich
            };
            string QuerkraftWinkel;
            string MusterName = "";

            for (int i = 0; i < HeaderTags.Length; i++)
            {
                // Column names equal the header tags, and cells are addressed by these names
                // below.
                ClmId = new DataColumn();
                ClmId.DataType = System.Type.GetType("System.String");
                ClmId.ColumnName = HeaderTags[i];
                Table.Columns.Add(ClmId);
            }

            // Status columns exist only when no print culture is given; the row loop checks the
            // same flag before writing to them. NachweisMod_OK is among them.
            if (!PrintCulture)
            {
                for (int i = 0; i < HeaderTags.Length; i++)
                {
                    ClmId = new DataColumn();
                    ClmId.DataType = System.Type.GetType("System.String");
                    ClmId.ColumnName = HeaderTags[i] + "_OK";
                    Table.Columns.Add(ClmId);
                }

                // Each shown column has the companions that the LF1 and LF2 views read for the
                // style of its cells: its name plus Style, and plus _BKG_COLOR.
                int AnzahlSpalten = Table.Columns.Count;
                for (int i = 0; i < AnzahlSpalten; i++)
                {
                    Table.Columns.Add(Table.Columns[i].ColumnName + "Style");
                    Table.Columns.Add(Table.Columns[i].ColumnName + "_BKG_COLOR");
                }
            }

            if (ZeilenAnzahl > 0)
            {
                DataRow NewTableRow;
                KstModulData Modul = ModuleListe[0][0];
                // The same translated two-line text goes into the Querkraft cell of every module
                // row.
                QuerkraftWinkel = NormTranslator.GetNormTranslation("QuerkraftVz") + FormattedCRLF + NormTranslator.GetNormTranslation("QuerkraftWinkel");

                // The first row holds only unit texts, placed in the columns whose unit kind is
                // not KEINE: E0 to E3 and NachweisMod.
                NewTableRow = Table.NewRow();
                for (int i = 0; i < HeaderTags.Length; i++)
                {
                    string AccessID = HeaderTags[i];
                    if (EinheitenAuswahl[i] != EinheitenModel.EinheitGroesse.KEINE)
                    {
                        NewTableRow[AccessID] = Einheiten.Liste[(int)EinheitenAuswahl[i]].Content;
                    }
                }
                Table.Rows.Add(NewTableRow);

                // Flattens the nested list in order, all modules of the first inner list and then
                // the next. Example: two lists of three modules give six module rows after the
                // unit row.
                for (int ZeilenIndex = 1; ZeilenIndex <= ZeilenAnzahl; ZeilenIndex++)
                {
                    for (int ModulIndex = 1; ModulIndex <= SpaltenAnzahl; ModulIndex++)
                    {
                        NewTableRow = Table.NewRow();
                        KstModulData ModulDaten = ModuleListe[ZeilenIndex - 1][ModulIndex - 1];

                        for (int i = 0; i < HeaderTags.Length; i++)
                        {
                            string Header = HeaderTags[i];

                            // Every branch assigns MusterName, so no value carries over from the
                            // previous column.
                            if (Header == "ModulId")
                            {
                                MusterName = ModulDaten.ModId;
                            }
                            else if (Header == "ModName")
                            {
                                MusterName = ModulDaten.ModName;
                                string alterModul = ModulDaten.ModNameMitTragstufeAlt;
                                // The old name is added on a second line in brackets only when it
                                // is not empty. Example: name A with old name B shows as A, a line
                                // break and [B].
                                if (alterModul != "")
                                {
                                    MusterName = MusterName + FormattedCRLF + "[" + alterModul + "]";
                                }
                            }
                            else if (Header == "NachweisMod")
                            {
                                MusterName = ObjectToString(ModulDaten.NachweisMod, "#0", true);
                            }
                            else if (Header == "Querkraft")
                            {
                                MusterName = QuerkraftWinkel;
                            }
                            else if (Header != "NachweisMod_OK")
                            {
                                // Shows resistance above action in one cell. Example: a resistance
                                // of 45.3 and an action of 0 give 45, a line break and a dash.
                                MusterName = ObjectToString(Modul.GetType().GetProperty(Keys[i]).GetValue(ModulDaten), "#0", true)
                                             + FormattedCRLF
                                             + ObjectToString(Modul.GetType().GetProperty(Ergebnisnamen[i]).GetValue(ModulDaten), "#0", true);

                                // Modules that take no shear show a dash on both lines of the two
                                // shear columns, replacing the values formatted just above.
                                if (Header == "E2" || Header == "E3")
                                {
                                    if (ModulDaten.NimmtQuerkraftAuf == false)
                                    {
                                        MusterName = "-" + FormattedCRLF + "-";
                                    }
                                }

                                if (!PrintCulture)
                                {
                                    if (NachweisKeys[i] != "")
                                    {
                                        // The cast expects each property named in NachweisKeys to
                                        // be a bool.
                                        bool NachweisOK = (bool)Modul.GetType().GetProperty(NachweisKeys[i]).GetValue(ModulDaten);

                                        if (NachweisOK == false)
                                        {
                                            NewTableRow[Header + "_OK"] = "Nein";
                                        }
                                    }
                                }
                            }
                            NewTableRow[Header] = MusterName;
                        }

                        // Every module row gets Ja or Nein from NachweisMod_OK, so this column is
                        // never empty in screen tables.
                        if (!PrintCulture)
                        {
                            if (ModulDaten.NachweisMod_OK)
                            {
                                NewTableRow["NachweisMod_OK"] = "Ja";
                            }
                            else
                            {
                                NewTableRow["NachweisMod_OK"] = "Nein";
                            }

                            // A failed check names the not-OK style in both companions of its cell.
                            foreach (string Spalte in HeaderTags)
                            {
                                if (NewTableRow[Spalte + "_OK"].ToString() == "Nein")
                                {
                                    NewTableRow[Spalte + "Style"] = "NachweisNichtOkStyle";
                                    NewTableRow[Spalte + "_BKG_COLOR"] = "NachweisNichtOkStyle";
                                }
                            }
                        }

                        Table.Rows.Add(NewTableRow);
                    }
                }
            }
            return Table;
        }

        /// <summary>
        /// Only double values are formatted; any other type goes through ToString, so a bool gives
        /// True or False. value must not be null, since GetType is called on it, and the current
        /// culture sets the separator. Example: 3.456 with #0.0 gives 3.5, and 0.0 gives a dash
        /// while zeroWertAlsStrich is true.
        /// </summary>
        private static string ObjectToString(object value , string nachkommastellenFormat = "#0.00" , bool zeroWertAlsStrich = true)
        {
            if (value.GetType() == typeof(double))
            {
                double valueWert = Convert.ToDouble(value);
                if (zeroWertAlsStrich && valueWert == 0)
                {
                    return "-";
                }
                return valueWert.ToString(nachkommastellenFormat);
            }

            return value.ToString();
        }

        /// <summary>
        /// Builds a group label from a translated text and a unit taken from fixed positions 1, 4
        /// and 2 of EinheitenModel.Liste, so that list's order must stay stable. Any other index
        /// returns Art followed by the index.
        /// </summary>
        public string ConvertGroupIndexToDesctiption(string groupIndex)
        {
            switch (groupIndex)
            {
                case "":
                    return "";
                case "Art":
                    return GetSprachText("Computation_Message_Kräfte_Y") + ' ' + _model.EinheitenModel.Liste[1].Content + "] :";
                case "Deck":
                    return GetSprachText("Computation_Message_Kräfte_Z") + ' ' + _model.EinheitenModel.Liste[4].Content + "] :";
                case "Winkel":
                    return GetSprachText("Computation_Message_Schiefstellung_OmegaM") + ' ' + _model.EinheitenModel.Liste[2].Content + "] :";
                default:
                    return "Art" + groupIndex;
            }
        }

        /// <summary>
        /// Maps the text True to one message key and every other input, including null, to the
        /// other.
        /// </summary>
        private static string ConvertToStatusValue(string boolValue)
        {
            if (boolValue == "True")
            {
                return "Versuchsbericht_Message_2";
            }

            return "Versuchsbericht_Message_1";
        }

        /// <summary>
        /// Any exception from the lookup returns the key itself, so a missing translation shows the
        /// raw key instead of stopping the table build.
        /// </summary>
        private static string GetSprachText(string Key)
        {
            try
            {
                return Sollavex.Gemeinsam.WPF.Sprache.Lokalisation.GebeLaenderspezifischenText(Key);
            }
            catch (Exception)
            {
                return Key;
            }
        }
        
        /// <summary>
        /// Runs on every result change from the model: rebuilds all tables and flags, then raises a
        /// notification named ResultsChecked for listeners that watch that name.
        /// </summary>
        private void OnModelErgebnisGeändert(object sender, EventArgs eventArgs)
        {
            ErzeugeErgebnise();
            OnPropertyChanged("ResultsChecked");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this without
        /// an argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Strips every occurrence of Spalte followed by a digit from 1 to 9. Example:
        /// Reihe2Spalte3 becomes Reihe2.
        /// </summary>
        public static string GriColumndHeaderWithoutIndex(string columnHeader)
        {
            string retWert = columnHeader;
            for(int iNr=1; iNr < 10; iNr++)
            {
                retWert = retWert.Replace("Spalte" + iNr.ToString(), "");
            }

            return retWert;
        }

        /// <summary>
        /// Walks up the visual tree from d until it finds an element of type T; returns d itself if
        /// it already is a T, and null when d is null or the top is reached without a match.
        /// </summary>
        public static T GetParent<T>(DependencyObject d) where T : class
        {
            while (d != null && !(d is T))
            {
                d = System.Windows.Media.VisualTreeHelper.GetParent(d);
            }

            return d as T;
        }

    }
}
