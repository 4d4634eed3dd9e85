using System;
using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using Xunit;

namespace WWS.Tests.Objects
{
    /// <summary>
    /// Each record kind that the program saves: inserted through its insert builder, loaded by its
    /// key from the view with its load-only columns, updated and deleted, in the schema's database.
    /// </summary>
    [Collection("Schema")]
    public class RecordTests
    {
        /// <summary>
        /// Values are compared exactly after every load, seconds included, so a column that cut the
        /// time would fail.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 4, 10, 20, 30);
        private readonly SchemaFixture db;

        /// <summary>
        /// The fixture is shared by the "Schema" collection. Records stay in its database unless a
        /// test deletes them.
        /// </summary>
        public RecordTests(SchemaFixture db) => this.db = db;

        private T Insert<T>(T item) where T : IMappable
        {
            // For records with a generated ID, the insert's return value is taken as the new ID.
            // The others already carry their key, and the return value is ignored.
            if (item is MappableObjectID withId)
                withId.ID = db.Handler.ExecuteNonQuery(item.ToInsertBuilder());
            else
                db.Handler.ExecuteNonQuery(item.ToInsertBuilder(true));
            return item;
        }

        private static void AssertSameValues(IMappable expected, IMappable actual)
        {
            // Values are taken from the expected item and looked up under the same key in the
            // loaded one. Keys that only the loaded item has are not checked.
            var actualValues = actual.GetValues(true);
            foreach (var value in expected.GetValues(true))
                Assert.True(Equals(value.Value, actualValues[value.Key]), $"{expected.GetTableName()}.{value.Key}: {value.Value} <> {actualValues[value.Key]}");
        }

        /// <summary>
        /// Loads the item by its key (from its view unless fromView is false) and checks its
        /// stored values.
        /// </summary>
        private T Reload<T>(T item, bool fromView = true) where T : IMappable, new()
        {
            var loaded = db.Load<T>(item, fromView);
            AssertSameValues(item, loaded);
            return loaded;
        }

        /// <summary>
        /// Applies change to a loaded item, saves it and checks the saved values.
        /// </summary>
        private void Update<T>(T loaded, Action<T> change, bool fromView = true) where T : IMappable, new()
        {
            change(loaded);
            // Exactly one row must change, so an update whose key matches no row fails here rather
            // than at the reload.
            Assert.Equal(1, db.Handler.ExecuteNonQuery(loaded.ToUpdateBuilder()));
            Reload(loaded, fromView);
        }

        /// <summary>
        /// Inserts, loads, updates and deletes the item; returns the loaded copy.
        /// </summary>
        private T RoundTrip<T>(T item, Action<T> change, bool fromView = true) where T : IMappable, new()
        {
            var loaded = Reload(Insert(item), fromView);
            Update(loaded, change, fromView);
            Delete(loaded);
            // After the delete, the record must be gone from its table itself, not only from the
            // view.
            Assert.Null(db.Load<T>(item, false));
            return loaded;
        }

        private void Delete(params IMappable[] items)
        {
            foreach (var item in items)
                db.Handler.ExecuteNonQuery(item.ToDeleteBuilder());
        }

        [Fact]
        public void EveryMappedColumnIsInItsTableOrView()
        {
            // The records with a table name, and those stored under their class name.
            var types = typeof(MappableWWSObject).Assembly.GetTypes()
                .Where(t => typeof(MappableObject).IsAssignableFrom(t) && !t.IsAbstract && Attribute.IsDefined(t, typeof(TableNameAttribute), true))
                .Concat(new[] { typeof(Guetepruefung), typeof(LieferantenFachgebiet), typeof(FirmenInfo) });
            foreach (var type in types)
            {
                var map = MappableObject.GetMap(type);
                // Only fields written from the object are columns of the table; load-only fields
                // exist only in the view.
                var stored = map.Fields.Where(f => f.Direction.HasFlag(MapDirection.FromObject)).Select(f => f.Name).ToList();
                // Limit 0 fetches no rows, so the select fails only when the table or a column is
                // missing.
                db.Handler.ExecuteNonQuery(new SelectBuilder
                {
                    Fields = new FieldCollection(stored.Select(name => new Field(name)).ToArray()),
                    From = new TableName(map.TableName),
                    Limit = new Limit(0)
                });
            }

            // These records load through a view named "v" plus their table name. That view must
            // offer every mapped field, load-only ones included.
            foreach (var type in new[] { typeof(Angebot), typeof(Auftrag), typeof(AngebotAuftragPosition), typeof(Artikel), typeof(Bestellung), typeof(BestellungPosition),
                typeof(Lieferschein), typeof(LieferscheinPosition), typeof(Rechnung), typeof(RechnungPosition), typeof(EingangsRechnung), typeof(Materialbeistellung),
                typeof(MaterialbeistellungPosition), typeof(Lieferantenanfrage), typeof(Lieferant), typeof(PersonenAdresse), typeof(FirmenInfo), typeof(DruckFormular),
                typeof(Werkzeug), typeof(Zeichnung), typeof(Warenbegleitschein), typeof(CalculationWithTradeCalculation) })
            {
                var map = MappableObject.GetMap(type);
                db.Handler.ExecuteNonQuery(new SelectBuilder
                {
                    Fields = new FieldCollection(map.Fields.Select(f => new Field(f.Name)).ToArray()),
                    From = new TableName("v" + map.TableName),
                    Limit = new Limit(0)
                });
            }
        }

        [Fact]
        public void OfferOrderAndTheirPositionsRoundTrip()
        {
            var kunde = Insert(new Kunde { Name = "Kunde A" });
            var kontakt = Insert(new Ansprechpartner { KundenID = kunde.ID, Bezeichnung = "Frau B", Name = "B" });
            var zulieferer = Insert(new Lieferant { Name = "Zulieferer" });
            var mwst = Insert(new MwStSatz { Kuerzel = "V19", Bezeichnung = "19 %", Satz = 19 });
            var stueck = Insert(new Mengeneinheit { Bezeichnung = "Stück" });
            var artikel = Insert(new Artikel { Bezeichnung = "Welle", TeilKennzeichnung = "W-1", Versorgungsnummer = "V-1", ErstelltAm = Day });

            var angebot = new Angebot { KundeID = kunde.ID, AnsprechpartnerID = kontakt.ID, Status = AngebotStatus.AnfragenErstellt, Type = AngebotAuftragType.Angebot, AnfrageDatum = Day, ErfassungsDatum = Day, ErstelltAm = Day, ErstelltVonMitarbeiter = 1 };
            angebot.Adresse.Name1 = "Kunde A";
            Insert(angebot);
            var auftrag = Insert(new Auftrag { KundeID = kunde.ID, AngebotID = angebot.ID, Datum = Day, ErstelltAm = Day, Type = AngebotAuftragType.Auftrag, Status = AuftragStatus.InProduktion });

            // A main position with a trade calculation, a child position and a supplier inquiry.
            var position = new AngebotAuftragPosition { AngebotID = angebot.ID, ArtikelID = artikel.ID, Lieferant = zulieferer.ID, Position = 1, ExcpectedDateOfDelivery = Day, Verpackungsstufe = "Kiste" };
            // The initializer sets no order ID. The position is later found by the order's ID, so
            // this call has to link it.
            position.SetValuesFromAngebotOrAuftrag(auftrag);
            position.Kalkulation.Menge = 3;
            position.Kalkulation.MengeneinheitID = stueck.ID;
            // Only the short code is stored; the rate of 19 is read back through it.
            position.Kalkulation.MwStKuerzel = mwst.Kuerzel;
            position.Kalkulation.PriceValue = 12.5m;
            position.Kalkulation.Skonto = 2;
            position.Kalkulation.CalcRowMaterial.Value = 7.25m;
            position.Kalkulation.CalcRowMaterial.Zuschlag = 16;
            position.Kalkulation.CalcRowLohnkosten.Arbeitsstunden = 1.5;
            // The calculation is saved before its position and deleted after it at the end of the
            // test.
            position.InsertOrUpdateCalculationInDB(db.Handler);
            Insert(position);
            // The child belongs to both the offer and the order. The offer therefore counts 2
            // positions, and the order one main and one child position. The child's later delivery
            // day becomes the order's last expected delivery.
            var child = Insert(new AngebotAuftragPosition { AngebotID = angebot.ID, AuftragID = auftrag.ID, ArtikelID = artikel.ID, Position = 1, ChildOf = position.ID, ExcpectedDateOfDelivery = Day.AddDays(9) });
            var anfrage = Insert(new Lieferantenanfrage { AngebotAuftragPositionsID = position.ID, LieferantID = zulieferer.ID, Status = LieferantenanfrageStatus.KeineRueckmeldungErhalten, AnfrageDatum = Day });

            var loadedAngebot = Reload(angebot);
            Assert.Equal("Kunde A", loadedAngebot.KundenName);
            Assert.Equal("Kunde A", loadedAngebot.Adresse.Name1);
            Assert.Equal("Frau B", loadedAngebot.AnsprechpartnerBezeichnung);
            Assert.Equal(1, loadedAngebot.LieferantenAnfragenAnzahl);
            Assert.Equal(2, loadedAngebot.PositionCountTotal);
            Update(loadedAngebot, a => a.Status = AngebotStatus.AngebotAngenommen);

            var loadedAuftrag = Reload(auftrag);
            Assert.Equal("Kunde A", loadedAuftrag.KundeName);
            Assert.Equal(Day, loadedAuftrag.FirstDeliveryExpectedOn);
            Assert.Equal(Day.AddDays(9), loadedAuftrag.LastDeliveryExpectedOn);
            Assert.Equal(1, loadedAuftrag.PositionCountMainPositions);
            Assert.Equal(1, loadedAuftrag.PositionCountChildPositions);
            Update(loadedAuftrag, a => a.Status = AuftragStatus.Ausgeliefert);

            var loadedAnfrage = Reload(anfrage);
            Assert.Equal("Zulieferer", loadedAnfrage.LieferantName);
            Update(loadedAnfrage, a => a.Status = LieferantenanfrageStatus.RueckmeldungMitAngebotErhalten);

            // The order's positions with their calculations, as the position lists load them.
            var positions = db.Handler.ExecuteMapAll<AngebotAuftragPosition>(AngebotAuftragPosition.SelectAllCommandWhereFilter(nameof(AngebotAuftragPosition.AuftragID), auftrag.ID));
            var loaded = positions.Single(p => p.ID == position.ID);
            AssertSameValues(position, loaded);
            AssertSameValues(position.Kalkulation, loaded.Kalkulation);
            Assert.Equal(19, loaded.Kalkulation.MwSt.Satz);
            Assert.Equal("Stück", loaded.Kalkulation.MengeneinheitBezeichnung);
            // 3 x 12.50 = 37.50 net.
            Assert.Equal(37.5m, loaded.Kalkulation.RetailPriceTotalNetto.Value.Value);
            // 7.25 + 16 % = 8.41. The wage row has hours but no rate, so it adds nothing, and
            // Skonto is not part of the unit result.
            Assert.Equal(8.41m, loaded.Kalkulation.CalcResultPerUnit.Value.Value);
            // The article name and the supplier name come only from the view.
            var viewed = Reload(position);
            Assert.Equal("Welle", viewed.ArtikelBezeichnung);
            Assert.Equal("Zulieferer", viewed.LieferantName);

            // Changing the calculation updates its row.
            loaded.Kalkulation.CalcRowMaterial.Value = 8m;
            // The calculation row is saved separately from the position row, which is saved next.
            loaded.InsertOrUpdateCalculationInDB(db.Handler);
            loaded.AuftragErhalten = false;
            db.Handler.ExecuteNonQuery(loaded.ToUpdateBuilder());
            // A single load by ID must bring back the changed calculation together with the
            // position.
            var reloaded = db.Handler.ExecuteMapSingle<AngebotAuftragPosition>(AngebotAuftragPosition.SelectAllCommandWhereFilter(nameof(AngebotAuftragPosition.ID), position.ID));
            Assert.Equal(8m, reloaded.Kalkulation.CalcRowMaterial.Value.Value.Value);
            Assert.False(reloaded.AuftragErhalten);

            var baustein = Insert(new Textbaustein { Bezeichnung = "Lieferung", Text = "frei Haus" });
            // These links are loaded from their table. Clearing TextOverride checks that a null
            // override is saved and read back as null.
            RoundTrip(new TextbausteinInAuftrag { ForeignKey = auftrag.ID, TextbausteinID = baustein.ID, TextOverride = "ab Werk" }, t => t.TextOverride = null, false);
            RoundTrip(new TextbausteinInAngebot { ForeignKey = angebot.ID, TextbausteinID = baustein.ID }, t => t.TextOverride = "x", false);

            // Records that refer to others are deleted first: inquiry and positions before the
            // calculation, order and offer, with master data last.
            Delete(anfrage, child, position, position.Kalkulation, auftrag, angebot, baustein, artikel, stueck, mwst, kontakt, zulieferer, kunde);
            Assert.Null(db.Load<Auftrag>(auftrag, false));
        }

        [Fact]
        public void PurchaseOrderWithItsCalculationInTheLineRoundTrips()
        {
            var lieferant = Insert(new Lieferant { Name = "Lieferant L" });
            var auftrag = Insert(new Auftrag { AngebotAuftragNummer = 4711, Datum = Day, ErstelltAm = Day });
            var artikel = Insert(new Artikel { Bezeichnung = "Lager", TeilKennzeichnung = "L-1", ErstelltAm = Day });
            var bestellung = Insert(new Bestellung { LieferantID = lieferant.ID, AuftragID = auftrag.ID, Datum = Day, ErstelltAm = Day, Status = BestellungStatus.Gesendet, ZahlungsBedingung = "14T" });

            var loaded = Reload(bestellung);
            Assert.Equal("Lieferant L", loaded.LieferantName);
            // The order number is read from the linked order through the purchase order's view.
            Assert.Equal(4711, loaded.AngebotAuftragNummer);
            Update(loaded, b => b.Status = BestellungStatus.ClosedAmountMismatch);

            // The calculation is saved with the line itself; no separate calculation save is made
            // before the round trip.
            var position = new BestellungPosition { BestellungID = bestellung.ID, ArtikelID = artikel.ID, Position = 1, MengeErhalten = 2 };
            position.Kalkulation.Menge = 5;
            position.Kalkulation.PriceValue = 3.2m;
            var loadedPosition = RoundTrip(position, p => p.Kalkulation.Menge = 6);
            Assert.Equal("Lager", loadedPosition.ArtikelBezeichnung);
            // After the update to 6 units: 6 x 3.20 = 19.20.
            Assert.Equal(19.2m, loadedPosition.Kalkulation.RetailPriceTotalNetto.Value.Value);

            Delete(bestellung, artikel, auftrag, lieferant);
        }

        [Fact]
        public void DeliveryNoteInvoiceAndIncomingInvoiceRoundTrip()
        {
            var kunde = Insert(new Kunde { Name = "Kunde D" });
            // The round trip deletes the shipping method, and the second insert puts it back with
            // its changed name "Post".
            var versandart = RoundTrip(new Versandart { Bezeichnung = "Spedition" }, v => v.Bezeichnung = "Post", false);
            Insert(versandart);
            var auftrag = Insert(new Auftrag { KundeID = kunde.ID, AngebotAuftragNummer = 815, Datum = Day, ErstelltAm = Day });
            var artikel = Insert(new Artikel { Bezeichnung = "Flansch", ErstelltAm = Day });
            var auftragPosition = new AngebotAuftragPosition { AuftragID = auftrag.ID, ArtikelID = artikel.ID, Position = 1 };
            auftragPosition.Kalkulation.Menge = 4;
            auftragPosition.InsertOrUpdateCalculationInDB(db.Handler);
            Insert(auftragPosition);

            var lieferschein = new Lieferschein { AuftragID = auftrag.ID, KundeID = kunde.ID, Datum = Day, ErstelltAm = Day, VersandartID = versandart.ID, Status = LieferscheinStatus.Erstellt };
            lieferschein.Adresse.Ort = "Musterstadt";
            var loadedLieferschein = Reload(Insert(lieferschein));
            Assert.Equal("Kunde D", loadedLieferschein.KundeName);
            Assert.Equal("Post", loadedLieferschein.VersandartBezeichnung);
            Assert.Equal(815, loadedLieferschein.AngebotAuftragNummer);
            Assert.Equal("Musterstadt", loadedLieferschein.Adresse.Ort);
            Update(loadedLieferschein, l => l.Status = LieferscheinStatus.Gesendet);
            var lieferscheinPosition = RoundTrip(new LieferscheinPosition { LieferscheinID = lieferschein.ID, AngebotAuftragPositionID = auftragPosition.ID, Menge = 3, Typ = LieferscheinPositionTyp.Teil }, p => p.Menge = 4);
            // The highest quantity comes from the order position's 4 units, and the article comes
            // from that position.
            Assert.Equal(4, lieferscheinPosition.MengeMax);
            Assert.Equal(artikel.ID, lieferscheinPosition.ArtikelID);

            var rechnung = Reload(Insert(new Rechnung { AuftragID = auftrag.ID, KundeID = kunde.ID, LieferscheinID = lieferschein.ID, Datum = Day, ErstelltAm = Day, Status = RechnungStatus.AufZahlungWarten }));
            Assert.Equal("Kunde D", rechnung.KundeName);
            Update(rechnung, r => { r.Status = RechnungStatus.Bezahlt; r.GezahlterBetragNetto = 99.95m; r.BezahltAm = Day; });
            var rechnungPosition = new RechnungPosition { RechnungID = rechnung.ID, AngebotAuftragPositionID = auftragPosition.ID, ArtikelID = artikel.ID, Position = 1 };
            rechnungPosition.Kalkulation.Menge = 2;
            // The invoice line's calculation is saved separately, so it outlives the round trip
            // and is deleted at the end.
            rechnungPosition.InsertOrUpdateCalculationInDB(db.Handler);
            Assert.Equal("Flansch", RoundTrip(rechnungPosition, p => p.Freitext = "Teil 1").ArtikelBezeichnung);

            var kostenstelle = Insert(new Kostenstelle { Bezeichnung = "Werkstatt" });
            var eingang = Reload(Insert(new EingangsRechnung { KostenstelleID = kostenstelle.ID, Rechnungsnummer = "R-1", Date = Day, ErstelltAm = Day, Price = 200m, Skonto = 3, Type = RechnungTyp.Teilrechnung }));
            Assert.Equal("Werkstatt", eingang.KostenstelleName);
            // Incoming invoices deduct Skonto: 200 - 3 % = 194. Money.AddSkonto, by contrast,
            // divides.
            Assert.Equal(194m, eingang.PriceWithSkonto.Value);
            Update(eingang, e => e.PayedAmount = 194m);

            Delete(eingang, kostenstelle, rechnungPosition.Kalkulation, rechnung, lieferschein, auftragPosition, auftragPosition.Kalkulation, artikel, auftrag, versandart, kunde);
        }

        [Fact]
        public void MaterialProvisionToolsAndDocketsRoundTrip()
        {
            var lieferant = Insert(new Lieferant { Name = "Härterei" });
            var auftrag = Insert(new Auftrag { AngebotAuftragNummer = 12, Datum = Day, ErstelltAm = Day });
            var artikel = Insert(new Artikel { Bezeichnung = "Zahnrad", TeilKennzeichnung = "Z-9", ErstelltAm = Day });
            // No calculation is saved for this order position.
            var auftragPosition = Insert(new AngebotAuftragPosition { AuftragID = auftrag.ID, ArtikelID = artikel.ID, Position = 1 });

            var werkzeug = RoundTrip(new Werkzeug { Bezeichnung = "Form", ArtikelID = artikel.ID, LagerLieferant = lieferant.ID, Rechnungsbetrag = 1250.5m, Menge = 1, Datum = Day }, w => w.LetztePruefung = Day);
            Assert.Equal("Zahnrad", werkzeug.ArtikelBezeichnung);
            Assert.Equal("Härterei", werkzeug.LieferantName);

            var beistellung = Reload(Insert(new Materialbeistellung { AuftragID = auftrag.ID, LieferantID = lieferant.ID, Datum = Day, ErstelltAm = Day, Status = MaterialbeistellungStatus.Erstellt }));
            Assert.Equal("Härterei", beistellung.LieferantName);
            Update(beistellung, b => b.Status = MaterialbeistellungStatus.Versendet);
            var beistellungPosition = RoundTrip(new MaterialbeistellungPosition { MaterialbeistellungID = beistellung.ID, AngebotAuftragPositionID = auftragPosition.ID, Menge = 5 }, p => p.MengeErhalten = 5);
            // The part marking comes from the article of the linked order position.
            Assert.Equal("Z-9", beistellungPosition.ArtikelTeilekennzeichnung);

            var schein = RoundTrip(new Warenbegleitschein { AngebotAuftragPositionID = auftragPosition.ID, Menge = 5, Datum = Day }, w => w.DatumLetzterDruck = Day);
            // The order number 12 and the article reach the docket through its order position.
            Assert.Equal(12, schein.AngebotAuftragNummer);
            Assert.Equal(artikel.ID, schein.ArtikelID);

            // The tool, the provision line and the docket were already deleted by their round
            // trips.
            Delete(beistellung, auftragPosition, artikel, auftrag, lieferant);
        }

        [Fact]
        public void MasterDataRoundTrips()
        {
            RoundTrip(new Land { Kuerzel = "DE", Name = "Deutschland" }, l => l.Name = "Germany", false);
            RoundTrip(new ZahlungsBedingung { Kuerzel = "14T", Bezeichnung = "14 Tage", Tage = 14, Skonto = 2, TageSkonto = 7 }, z => z.Tage = 30, false);
            RoundTrip(new Guetepruefung { Bezeichnung = "MP", Text = "Maßprüfung" }, g => g.Text = "Sichtprüfung", false);
            RoundTrip(new Kalkulationszuschlag { Bezeichnung = "Standard" }, z => z.ZuschalgLohn = 60, false);
            RoundTrip(new Textbaustein { Bezeichnung = "Gruß", Text = "Mit freundlichen Grüßen" }, t => t.Text = "Gruß", false);

            var land = Insert(new Land { Kuerzel = "AT", Name = "Österreich" });
            var kunde = Insert(new Kunde { Name = "Kunde M", ZahlungsBedingung = "14T" });
            // Only the country code is stored with the address; the country name is read back
            // through it.
            var adresse = Reload(Insert(new PersonenAdresse { KundenID = kunde.ID, Name1 = "Kunde M", Ort = "Wien", Land = land.Kuerzel }));
            Assert.Equal("Österreich", adresse.LandName);
            Update(adresse, a => a.PLZ = "1010");
            // The default address can only be set once the address has an ID, so the customer is
            // updated afterwards.
            kunde.Standartadresse = adresse.ID;
            db.Handler.ExecuteNonQuery(kunde.ToUpdateBuilder());
            // The default address's place and country name are loaded with the customer.
            var loadedKunde = Reload(kunde);
            Assert.Equal("Wien", loadedKunde.StandartAdresseValues.Ort);
            Assert.Equal("Österreich", loadedKunde.StandartAdresseValues.LandName);

            var firma = Reload(Insert(new FirmenInfo { Name = "Firma F", ZuschlagID = Insert(new Kalkulationszuschlag { Bezeichnung = "Z" }).ID }));
            Assert.Equal("Z", firma.ZuschlagName);
            RoundTrip(new FirmenInfoFeld { FirmaInfoID = firma.ID, Bezeichnung = "IBAN", VarName = "iban", Wert = "DE00" }, f => f.Wert = "DE01", false);
            var formular = Insert(new DruckFormular { Bezeichnung = "AGB", InhalTyp = DruckInhaltType.Datei });
            // The attached form is referred to by ID. Its name and the company name come back
            // through the view.
            var letzteSeite = RoundTrip(new DruckFormular { Bezeichnung = "Rechnung", Anhang = formular.ID, FirmenInfoID = firma.ID, InhalTyp = DruckInhaltType.Direkt, Inhalt = "<FlowDocument/>" }, d => d.IsPredefinedForm = true);
            Assert.Equal("AGB", letzteSeite.AnhangName);
            Assert.Equal("Firma F", letzteSeite.FirmaName);

            var lieferant = Reload(Insert(new Lieferant { Name = "Lieferant M", StandardLetztSeite = formular.ID }));
            Assert.Equal("AGB", lieferant.StandardLetztSeiteName);
            var fachgebiet = Insert(new LieferantenFachgebiet { Bezeichnung = "Guss" });
            Insert(new LieferantFachgebietZuordnung { IDFachgebiet = fachgebiet.ID, IDLieferant = lieferant.ID });
            // This link has no ID of its own and is loaded from its table by both IDs.
            Assert.NotNull(db.Load<LieferantFachgebietZuordnung>(new LieferantFachgebietZuordnung { IDFachgebiet = fachgebiet.ID, IDLieferant = lieferant.ID }, false));

            var oberteil = Insert(new Artikel { Bezeichnung = "Baugruppe", ErstelltAm = Day, MengeneinheitID = Insert(new Mengeneinheit { Bezeichnung = "Satz" }).ID, StandartLieferant = lieferant.ID });
            var unterteil = Insert(new Artikel { Bezeichnung = "Schraube", ErstelltAm = Day });
            RoundTrip(new ArtikelLinks { Oberartikel = oberteil.ID, Unterartikel = unterteil.ID, Menge = 4 }, l => l.Menge = 8, false);
            // The first link was deleted by its round trip, so this one is the only link, and each
            // article counts 1.
            Insert(new ArtikelLinks { Oberartikel = oberteil.ID, Unterartikel = unterteil.ID, Menge = 2 });
            var baugruppe = Reload(oberteil);
            Assert.Equal(1, baugruppe.AnzahlUnterartikel);
            Assert.Equal("Satz", baugruppe.MengeneinheitBezeichnung);
            Assert.Equal("Lieferant M", baugruppe.StandartLieferantName);
            Assert.Equal(1, Reload(unterteil).AnzahlOberartikel);
            Update(baugruppe, a => a.Lagerort = "R3");

            var zeichnung = RoundTrip(new Zeichnung { Bezeichnung = "Blatt 1", ArtikelID = oberteil.ID, Speicherort = "a/b.pdf", Datum = Day }, z => z.VorschauDatei = "a/v.png");
            Assert.Equal("Baugruppe", zeichnung.ArtikelBezeichnung);
        }

        [Fact]
        public void PersonAddressTextFollowsAChangedField()
        {
            var lieferant = Insert(new Lieferant { Name = "Lieferant K" });
            var adresse = Insert(new PersonenAdresse { LieferantenID = lieferant.ID, Name1 = "Lieferant K", Ort = "Bonn" });
            // Unset address parts add no lines. The text follows a changed field without the
            // record being saved.
            Assert.Equal("Lieferant K" + Environment.NewLine + "Bonn", adresse.FullAddress);
            adresse.Ort = "Köln";
            Assert.Equal("Lieferant K" + Environment.NewLine + "Köln", adresse.FullAddress);
        }

        [Fact]
        public void UsersRightsAndGroupsRoundTrip()
        {
            // The round trips delete the user and the group; inserting them again brings them back
            // for the links below.
            var user = RoundTrip(new User { Benutzername = "mmuster", Anzeigename = "M. Muster", IsCEO = true }, u => u.IsEnabled = false, false);
            Insert(user);
            var gruppe = RoundTrip(new Group { Bezeichnung = "Büro" }, g => g.Bezeichnung = "Verwaltung", false);
            Insert(gruppe);
            Insert(new MitarbeiterInGruppe { IDGroup = gruppe.ID, IDUser = user.ID });
            // The rights row uses the user's ID. The value exceeds the signed 64-bit range, so the
            // test checks that it is read back unchanged.
            Insert(new UserRecht { ID = user.ID, Permission = 18446744071850611741 });

            // The rights are read with a plain select on the table, and the user must have exactly
            // one rights row.
            var rechte = db.Handler.ExecuteMapAll<UserRecht>(new SelectBuilder
            {
                Fields = TableName.FromMappableObject<UserRecht>(),
                From = TableName.FromMappableObject<UserRecht>(),
                Where = FieldValueComparer.FromMappableObject<UserRecht>(nameof(UserRecht.ID), Operator.Equal, user.ID)
            });
            Assert.Equal(18446744071850611741, Assert.Single(rechte).Permission);
            Assert.NotNull(db.Load<MitarbeiterInGruppe>(new MitarbeiterInGruppe { IDGroup = gruppe.ID, IDUser = user.ID }, false));
        }
    }
}
