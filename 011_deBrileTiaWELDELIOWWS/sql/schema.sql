-- Schema of the WWS database (MySQL / MariaDB): the tables the mapped records and the given SQL
-- write, and one view per record with load-only columns (v + table name), which gives the table's
-- columns plus the names, counts and dates that the lists otherwise join in.
-- Create a database from it:  mysql -u USER -p -e "CREATE DATABASE wws CHARACTER SET utf8mb4"
--                             mysql -u USER -p wws < schema.sql
-- The given SQL writes table names in varying case; on a server with case-sensitive table names
-- (Linux) start it with lower_case_table_names=1.

-- Master data

CREATE TABLE Land (
  Kuerzel VARCHAR(4) NOT NULL PRIMARY KEY,
  Name VARCHAR(45)
);

CREATE TABLE MwSt (
  Kuerzel VARCHAR(4) NOT NULL PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  Satz DOUBLE
);

CREATE TABLE ZahlungsBedingungen (
  Kuerzel VARCHAR(45) NOT NULL PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  Tage INT,
  Skonto DOUBLE,
  TageSkonto INT
);

CREATE TABLE Mengeneinheit (
  idMengeneinheit BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255)
);

CREATE TABLE Versandarten (
  idVersandarten BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255)
);

CREATE TABLE Guetepruefung (
  idGuetepruefung BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  Text TEXT
);

CREATE TABLE Kostenstelle (
  idKostenstelle BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255)
);

CREATE TABLE Zuschlag (
  idZuschlag BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  KostenArbeitsstunde DECIMAL(19,4),
  ZuschalgBezugskosten DOUBLE,
  ZuschalgFremdleistungen DOUBLE,
  ZuschalgLohn DOUBLE,
  ZuschalgMaterial DOUBLE,
  ZuschalgSontigeKosten DOUBLE,
  ZuschalgVerpackung DOUBLE
);

CREATE TABLE Textbaustein (
  idTextbaustein BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  Text TEXT
);

CREATE TABLE FirmenInfo (
  idFirmenInfo BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Besitzer VARCHAR(255),
  Name VARCHAR(255),
  Strasse VARCHAR(255),
  PLZ VARCHAR(16),
  Ort VARCHAR(255),
  Land VARCHAR(4),
  Zuschlag BIGINT
);

CREATE TABLE FirmenInfoFeld (
  idFirmenInfoFeld BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  FirmenInfo BIGINT,
  Bezeichnung VARCHAR(255),
  VarName VARCHAR(255),
  Wert TEXT
);

CREATE TABLE DruckFormular (
  idDruckFormular BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  Anhang BIGINT,
  FirmenInfo BIGINT,
  Inhalt LONGTEXT,
  InhalTyp INT,
  IsPredefinedForm TINYINT(1)
);

-- Employees and permissions

CREATE TABLE Mitarbeiter (
  idMitarbeiter BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Benutzername VARCHAR(255),
  Anzeigename VARCHAR(255),
  Kennwort VARCHAR(255),
  EMail VARCHAR(255),
  Telefon VARCHAR(255),
  IsCEO TINYINT(1),
  IsEnabled TINYINT(1) DEFAULT 1,
  IsSuperuser TINYINT(1)
);

-- The first user, an enabled superuser, to log in to a fresh database: user admin, password
-- admin (salted hash as PermissionManager.GeneratePasswordHash writes it). Change the password
-- after the first login.
INSERT INTO Mitarbeiter (Benutzername, Anzeigename, Kennwort, IsCEO, IsEnabled, IsSuperuser)
VALUES ('admin', 'Administrator', 'KbW/9pCG+kpC/PJ3V/dCEw==$xEjRrRnnotMyC95mDAFBaMJFbRCHpqEF8qfGYUjWPlQ=', 0, 1, 1);

CREATE TABLE MitarbeiterRecht (
  idMitarbeiter BIGINT NOT NULL,
  Permission BIGINT UNSIGNED NOT NULL,
  PRIMARY KEY (idMitarbeiter, Permission)
);

CREATE TABLE Gruppe (
  idGruppe BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255)
);

CREATE TABLE GruppeRecht (
  idGruppe BIGINT NOT NULL,
  Permission BIGINT UNSIGNED NOT NULL,
  PRIMARY KEY (idGruppe, Permission)
);

CREATE TABLE MitarbeiterInGruppe (
  idGruppe BIGINT NOT NULL,
  idMitarbeiter BIGINT NOT NULL,
  PRIMARY KEY (idGruppe, idMitarbeiter)
);

-- Customers and suppliers

CREATE TABLE Kunde (
  idKunde BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(45),
  Freitext TEXT,
  Standartadresse BIGINT,
  Webseite VARCHAR(128),
  ZahlungsBedingung VARCHAR(45),
  MwStKuerzel VARCHAR(4)
);

CREATE TABLE Lieferant (
  idLieferant BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(45),
  Freitext TEXT,
  Standartadresse BIGINT,
  Webseite VARCHAR(128),
  ZahlungsBedingung VARCHAR(45),
  Anfrageadresse BIGINT,
  AnfrageAnsprechpartner BIGINT,
  StandardLetztSeite BIGINT
);

CREATE TABLE PersonenAdresse (
  idPersonenAdresse BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  idKunde BIGINT,
  idLieferant BIGINT,
  Bezeichnung VARCHAR(45),
  Name1 VARCHAR(45),
  Name2 VARCHAR(45),
  Name3 VARCHAR(45),
  Strasse VARCHAR(45),
  PLZ VARCHAR(8),
  Ort VARCHAR(45),
  Land VARCHAR(4)
);

CREATE TABLE Ansprechpartner (
  idAnsprechpartner BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  idKunde BIGINT,
  idLieferant BIGINT,
  Bezeichnung VARCHAR(255),
  Name VARCHAR(255),
  Telefon VARCHAR(255),
  Mobil VARCHAR(255),
  Fax VARCHAR(255),
  EMail VARCHAR(255)
);

CREATE TABLE LieferantenFachgebiet (
  idLieferantenFachgebiet BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255)
);

CREATE TABLE LieferantFachgebietZuordnung (
  Fachgebiet BIGINT NOT NULL,
  Lieferant BIGINT NOT NULL,
  PRIMARY KEY (Fachgebiet, Lieferant)
);

-- Articles

CREATE TABLE Artikel (
  idArtikel BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  Sachnummer VARCHAR(255),
  Versorgungsnummer VARCHAR(255),
  TeilKennzeichnung VARCHAR(255),
  EAN VARCHAR(255),
  Endmontage TINYINT(1),
  Freitext TEXT,
  Guetepruefung VARCHAR(255),
  Lagerort VARCHAR(255),
  Mengeneinheit BIGINT,
  StandartLieferant BIGINT,
  ErstelltAm DATETIME,
  ErstelltVon BIGINT,
  GeaendertAm DATETIME,
  GeandertVon BIGINT,
  ArbeitsplanAnlagen TEXT,
  ArbeitsplanBeschaffung TEXT,
  ArbeitsplanBesonderePruefung TEXT,
  ArbeitsplanDemontageMontage TEXT,
  ArbeitsplanEndpruefung TEXT,
  ArbeitsplanKennzeichnun TEXT,
  ArbeitsplanOberflaeche TEXT,
  ArbeitsplanSchweißenBearbeiten TEXT,
  ArbeitsplanSonstiges TEXT,
  ArbeitsplanVersand TEXT,
  ArbeitsplanWareneingangspruefung TEXT
);

CREATE TABLE ArtikelLinks (
  Oberartikel BIGINT NOT NULL,
  Unterartikel BIGINT NOT NULL,
  Menge INT,
  SortIndex BIGINT,
  PRIMARY KEY (Oberartikel, Unterartikel)
);

CREATE TABLE Werkzeug (
  idWerkzeug BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  Artikel BIGINT,
  LagerLieferant BIGINT,
  Datum DATETIME,
  LetztePruefung DATETIME,
  Rechnungsbetrag DECIMAL(19,4),
  Zusatztext TEXT,
  Menge INT
);

CREATE TABLE Zeichnung (
  idZeichnung BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bezeichnung VARCHAR(255),
  Artikel BIGINT,
  Datum DATETIME,
  Speicherort VARCHAR(1024),
  VorschauDatei VARCHAR(1024)
);

-- Calculations: the price of a position, with the seven cost rows of the trade calculation

CREATE TABLE Kalkulation (
  idKalkulation BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Menge INT,
  Mengeneinheit BIGINT,
  MwSt VARCHAR(4),
  EinzelpreisValue DECIMAL(19,4),
  EinzelpreisTyp INT,
  EinzelpreisText VARCHAR(255),
  EinzelpreisUnitTyp INT,
  EinzelpreisPartsPerPackage INT,
  Zusatzkosten1Value DECIMAL(19,4),
  Zusatzkosten1Typ INT,
  Zusatzkosten1Text VARCHAR(255),
  Zusatzkosten2Value DECIMAL(19,4),
  Zusatzkosten2Typ INT,
  Zusatzkosten2Text VARCHAR(255),
  CalcAutomaticPriceTakeover TINYINT(1),
  Skonto DOUBLE,
  MaterialValue DECIMAL(19,4), MaterialText VARCHAR(255), MaterialZuschlag DOUBLE, MaterialPartsPerPackage INT,
  FremdleistungValue DECIMAL(19,4), FremdleistungText VARCHAR(255), FremdleistungZuschlag DOUBLE, FremdleistungPartsPerPackage INT,
  BezugskostenValue DECIMAL(19,4), BezugskostenText VARCHAR(255), BezugskostenZuschlag DOUBLE, BezugskostenPartsPerPackage INT,
  VerpackungskostenValue DECIMAL(19,4), VerpackungskostenText VARCHAR(255), VerpackungskostenZuschlag DOUBLE, VerpackungskostenPartsPerPackage INT,
  LohnkostenValue DECIMAL(19,4), LohnkostenText VARCHAR(255), LohnkostenZuschlag DOUBLE, LohnkostenPartsPerPackage INT, LohnkostenArbeitsstunden DOUBLE,
  SonstigekostenValue DECIMAL(19,4), SonstigekostenText VARCHAR(255), SonstigekostenZuschlag DOUBLE, SonstigekostenPartsPerPackage INT,
  Sonstigekosten2Value DECIMAL(19,4), Sonstigekosten2Text VARCHAR(255), Sonstigekosten2Zuschlag DOUBLE, Sonstigekosten2PartsPerPackage INT
);

-- Offers and orders; both carry their address in Adresse... columns

CREATE TABLE Angebot (
  idAngebot BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  AngebotAuftragType INT,
  AngebotAuftragNummer BIGINT,
  AnfrageNummer VARCHAR(255),
  AnfrageDatum DATETIME,
  ErfassungsDatum DATETIME,
  GueltigBis DATETIME,
  FaelligAm DATETIME,
  LieferantenAnfragenFaelligAm DATETIME,
  Kunde BIGINT,
  idAnsprechpartner BIGINT,
  idVersandarten BIGINT,
  Angebotsstatus INT,
  ZusatzText TEXT,
  ErstelltAm DATETIME,
  ErstelltVon BIGINT,
  GeaendertAm DATETIME,
  GeandertVon BIGINT,
  AdresseName1 VARCHAR(255), AdresseName2 VARCHAR(255), AdresseName3 VARCHAR(255),
  AdresseStrasse VARCHAR(255), AdressePLZ VARCHAR(8), AdresseOrt VARCHAR(255), AdresseLand VARCHAR(4)
);

CREATE TABLE Auftrag (
  idAuftrag BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  AngebotAuftragType INT,
  AngebotAuftragNummer BIGINT,
  AnfrageNummer VARCHAR(255),
  Angebot BIGINT,
  Datum DATETIME,
  ExterneAuftragsnummer VARCHAR(255),
  FaelligAm DATETIME,
  LieferantenAnfragenFaelligAm DATETIME,
  Kunde BIGINT,
  idAnsprechpartner BIGINT,
  idVersandarten BIGINT,
  Auftragsstatus INT,
  ZusatzText TEXT,
  ErstelltAm DATETIME,
  ErstelltVon BIGINT,
  GeaendertAm DATETIME,
  GeandertVon BIGINT,
  AdresseName1 VARCHAR(255), AdresseName2 VARCHAR(255), AdresseName3 VARCHAR(255),
  AdresseStrasse VARCHAR(255), AdressePLZ VARCHAR(8), AdresseOrt VARCHAR(255), AdresseLand VARCHAR(4)
);

CREATE TABLE AngebotAuftragPosition (
  idAngebotAuftragPosition BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Angebot BIGINT,
  Auftrag BIGINT,
  AuftragErhalten TINYINT(1),
  Position INT,
  ChildOf BIGINT,
  Zusatztext TEXT,
  Artikel BIGINT,
  Lieferant BIGINT,
  Kalkulation BIGINT,
  Anfragemenge INT,
  Fremdposition VARCHAR(45),
  LieferzeitTage VARCHAR(45),
  Verpackungsstufe VARCHAR(64),
  ExcpectedDateOfDelivery DATETIME,
  GueltigBis DATETIME,
  Guetepruefung VARCHAR(255),
  GuetepruefungAm DATETIME,
  GueteGeprueft TINYINT(1),
  GueteGeprueftAm DATETIME,
  Produktionsstatus INT,
  idAngebotPositionLieferantenAnfrage BIGINT,
  LieferantenanfragenGestellt TINYINT(1),
  ZwischenlagerOrt VARCHAR(255),
  ArbeitsplanAnlagen TEXT,
  ArbeitsplanBeschaffung TEXT,
  ArbeitsplanBesonderePruefung TEXT,
  ArbeitsplanDemontageMontage TEXT,
  ArbeitsplanEndpruefung TEXT,
  ArbeitsplanKennzeichnun TEXT,
  ArbeitsplanOberflaeche TEXT,
  ArbeitsplanSchweißenBearbeiten TEXT,
  ArbeitsplanSonstiges TEXT,
  ArbeitsplanVersand TEXT,
  ArbeitsplanWareneingangspruefung TEXT
);

CREATE TABLE AngebotPositionLieferantenAnfrage (
  idAngebotPositionLieferantenAnfrage BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  AngebotAuftragPosition BIGINT,
  Lieferant BIGINT,
  Kalkulation BIGINT,
  Status INT,
  Anfragemenge INT,
  DatumAnfrage DATETIME,
  DatumRueckmeldung DATETIME,
  GueltigBis DATETIME,
  LastPrintDate DATETIME,
  Fremdposition VARCHAR(45),
  KennzeichenLieferant VARCHAR(255),
  LieferzeitTage VARCHAR(45),
  Zusatztext TEXT
);

-- Purchase orders, delivery notes, invoices, material provision and dockets

CREATE TABLE Bestellung (
  idBestellung BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Auftrag BIGINT,
  Lieferant BIGINT,
  Datum DATETIME,
  FaelligAm DATETIME,
  Status INT,
  ZahlungsBedingung VARCHAR(45),
  ErstelltAm DATETIME,
  ErstelltVon BIGINT,
  GeaendertAm DATETIME,
  GeandertVon BIGINT,
  AdresseName1 VARCHAR(255), AdresseName2 VARCHAR(255), AdresseName3 VARCHAR(255),
  AdresseStrasse VARCHAR(255), AdressePLZ VARCHAR(8), AdresseOrt VARCHAR(255), AdresseLand VARCHAR(4)
);

-- A purchase order line keeps its (plain) calculation in its own row.
CREATE TABLE BestellungPosition (
  idBestellungPosition BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Bestellung BIGINT,
  AngebotAuftragPosition BIGINT,
  Position INT,
  ChildOf BIGINT,
  Zusatztext TEXT,
  Artikel BIGINT,
  Guetepruefung VARCHAR(255),
  AuftragsbestaetigungDatum DATETIME,
  Lieferdatum DATETIME,
  MengeErhalten INT,
  Menge INT,
  Mengeneinheit BIGINT,
  MwSt VARCHAR(4),
  EinzelpreisValue DECIMAL(19,4),
  EinzelpreisTyp INT,
  EinzelpreisText VARCHAR(255),
  EinzelpreisUnitTyp INT,
  EinzelpreisPartsPerPackage INT,
  Zusatzkosten1Value DECIMAL(19,4),
  Zusatzkosten1Typ INT,
  Zusatzkosten1Text VARCHAR(255),
  Zusatzkosten2Value DECIMAL(19,4),
  Zusatzkosten2Typ INT,
  Zusatzkosten2Text VARCHAR(255)
);

CREATE TABLE Lieferschein (
  idLieferschein BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Auftrag BIGINT,
  Kunde BIGINT,
  AnfrageNummer VARCHAR(255),
  Datum DATETIME,
  Status INT,
  idVersandarten BIGINT,
  Versanddatum DATETIME,
  ErstelltAm DATETIME,
  ErstelltVon BIGINT,
  GeaendertAm DATETIME,
  GeaendertVon BIGINT,
  AdresseName1 VARCHAR(255), AdresseName2 VARCHAR(255), AdresseName3 VARCHAR(255),
  AdresseStrasse VARCHAR(255), AdressePLZ VARCHAR(8), AdresseOrt VARCHAR(255), AdresseLand VARCHAR(4)
);

CREATE TABLE Lieferscheinposition (
  idLieferscheinposition BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Lieferschein BIGINT,
  AngebotAuftragPosition BIGINT,
  Position INT,
  ChildOf BIGINT,
  Zusatztext TEXT,
  Menge INT,
  Mengeneinheit BIGINT,
  Fremdposition VARCHAR(45),
  Typ INT
);

CREATE TABLE Rechnung (
  idRechnung BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Auftrag BIGINT,
  Lieferschein BIGINT,
  Kunde BIGINT,
  Datum DATETIME,
  FaelligAm DATETIME,
  SkontoDueOn DATETIME,
  BezahltAm DATETIME,
  GezahlterBetragBrutto DECIMAL(19,4),
  GezahlterBetragNetto DECIMAL(19,4),
  Rechnungsstatus INT,
  ZahlungsbedingungKuerzel VARCHAR(45),
  ErstelltAm DATETIME,
  ErstelltVon BIGINT,
  GeaendertAm DATETIME,
  GeaendertVon BIGINT,
  AdresseName1 VARCHAR(255), AdresseName2 VARCHAR(255), AdresseName3 VARCHAR(255),
  AdresseStrasse VARCHAR(255), AdressePLZ VARCHAR(8), AdresseOrt VARCHAR(255), AdresseLand VARCHAR(4)
);

CREATE TABLE Rechnungsposition (
  idRechnungsposition BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Rechnung BIGINT,
  AngebotAuftragPosition BIGINT,
  Position INT,
  ChildOf BIGINT,
  Zusatztext TEXT,
  Artikel BIGINT,
  Guetepruefung VARCHAR(255),
  Lieferant BIGINT,
  Kalkulation BIGINT,
  Fremdposition VARCHAR(45)
);

CREATE TABLE EingangsRechnung (
  idEingangsRechnung BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  idLieferant BIGINT,
  idBestellung BIGINT,
  idKostenstelle BIGINT,
  Rechnungsnummer VARCHAR(45),
  Type INT,
  Date DATETIME,
  DueOn DATETIME,
  Price DECIMAL(19,4),
  Skonto DOUBLE,
  SkontoDueOn DATETIME,
  PayedAmount DECIMAL(19,4),
  PayedOn DATETIME,
  FileName VARCHAR(255),
  FileType INT,
  Freitext TEXT,
  ErstelltAm DATETIME,
  ErstelltVon BIGINT,
  GeaendertAm DATETIME,
  GeandertVon BIGINT
);

CREATE TABLE Materialbeistellung (
  idMaterialbeistellung BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Auftrag BIGINT,
  Lieferant BIGINT,
  Datum DATETIME,
  FaelligAm DATETIME,
  Status INT,
  Versandart BIGINT,
  Zusatztext TEXT,
  ErstelltAm DATETIME,
  ErstelltVon BIGINT,
  GeaendertAm DATETIME,
  GeandertVon BIGINT,
  AdresseName1 VARCHAR(255), AdresseName2 VARCHAR(255), AdresseName3 VARCHAR(255),
  AdresseStrasse VARCHAR(255), AdressePLZ VARCHAR(8), AdresseOrt VARCHAR(255), AdresseLand VARCHAR(4)
);

CREATE TABLE MaterialbeistellungPosition (
  idMaterialbeistellungPosition BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Materialbeistellung BIGINT,
  AngebotAuftragPosition BIGINT,
  Position INT,
  ChildOf BIGINT,
  Zusatztext TEXT,
  Menge INT,
  MengeErhalten INT,
  Mengeneinheit BIGINT,
  Werkzeug BIGINT,
  WerkzeugMenge INT,
  WerkzeugMengeErhalten INT
);

CREATE TABLE Warenbegleitschein (
  idWarenbegleitschein BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  AngebotAuftragPosition BIGINT,
  Menge INT,
  Datum DATETIME,
  DatumLetzterDruck DATETIME,
  Zusatztext TEXT
);

-- Text blocks attached to documents

CREATE TABLE TextbausteinInAngebot (Angebot BIGINT NOT NULL, Textbaustein BIGINT NOT NULL, TextOverride TEXT, PRIMARY KEY (Angebot, Textbaustein));
CREATE TABLE TextbausteinInAuftrag (Auftrag BIGINT NOT NULL, Textbaustein BIGINT NOT NULL, TextOverride TEXT, PRIMARY KEY (Auftrag, Textbaustein));
CREATE TABLE TextbausteinInBestellung (Bestellung BIGINT NOT NULL, Textbaustein BIGINT NOT NULL, TextOverride TEXT, PRIMARY KEY (Bestellung, Textbaustein));
CREATE TABLE TextbausteinInLieferschein (Lieferschein BIGINT NOT NULL, Textbaustein BIGINT NOT NULL, TextOverride TEXT, PRIMARY KEY (Lieferschein, Textbaustein));
CREATE TABLE TextbausteinInRechnung (Rechnung BIGINT NOT NULL, Textbaustein BIGINT NOT NULL, TextOverride TEXT, PRIMARY KEY (Rechnung, Textbaustein));
CREATE TABLE TextbausteinInWarenbegleitschein (Warenbegleitschein BIGINT NOT NULL, Textbaustein BIGINT NOT NULL, TextOverride TEXT, PRIMARY KEY (Warenbegleitschein, Textbaustein));

-- Views with the load-only columns

CREATE VIEW vPersonenAdresse AS
SELECT pa.*, l.Name AS LandName
FROM PersonenAdresse pa LEFT JOIN Land l ON l.Kuerzel = pa.Land;

-- A customer or supplier maps its standard address from the same row.
CREATE VIEW vKunde AS
SELECT k.*, pa.idPersonenAdresse, pa.Bezeichnung, pa.Name1, pa.Name2, pa.Name3, pa.Strasse, pa.PLZ, pa.Ort, pa.Land, pa.LandName
FROM Kunde k LEFT JOIN vPersonenAdresse pa ON pa.idPersonenAdresse = k.Standartadresse;

CREATE VIEW vLieferant AS
SELECT li.*, pa.idPersonenAdresse, pa.Bezeichnung, pa.Name1, pa.Name2, pa.Name3, pa.Strasse, pa.PLZ, pa.Ort, pa.Land, pa.LandName,
  aa.Bezeichnung AS AnfrageadresseBezeichnung, ap.Bezeichnung AS AnfrageAnsprechpartnerBezeichnung, df.Bezeichnung AS StandardLetztSeiteName
FROM Lieferant li
  LEFT JOIN vPersonenAdresse pa ON pa.idPersonenAdresse = li.Standartadresse
  LEFT JOIN PersonenAdresse aa ON aa.idPersonenAdresse = li.Anfrageadresse
  LEFT JOIN Ansprechpartner ap ON ap.idAnsprechpartner = li.AnfrageAnsprechpartner
  LEFT JOIN DruckFormular df ON df.idDruckFormular = li.StandardLetztSeite;

CREATE VIEW vFirmenInfo AS
SELECT f.*, z.Bezeichnung AS ZuschalgName
FROM FirmenInfo f LEFT JOIN Zuschlag z ON z.idZuschlag = f.Zuschlag;

CREATE VIEW vDruckFormular AS
SELECT d.*, a.Bezeichnung AS AnhangName, f.Name AS FirmaName
FROM DruckFormular d LEFT JOIN DruckFormular a ON a.idDruckFormular = d.Anhang LEFT JOIN FirmenInfo f ON f.idFirmenInfo = d.FirmenInfo;

CREATE VIEW vArtikel AS
SELECT a.*,
  (SELECT COUNT(*) FROM ArtikelLinks l WHERE l.Unterartikel = a.idArtikel) AS AnzahlOberartikel,
  (SELECT COUNT(*) FROM ArtikelLinks l WHERE l.Oberartikel = a.idArtikel) AS AnzahlUnterartikel,
  m.Bezeichnung AS MengeneinheitBezeichnung, li.Name AS StandartLieferantName
FROM Artikel a LEFT JOIN Mengeneinheit m ON m.idMengeneinheit = a.Mengeneinheit LEFT JOIN Lieferant li ON li.idLieferant = a.StandartLieferant;

CREATE VIEW vWerkzeug AS
SELECT w.*, a.Bezeichnung AS ArtikelBezeichnung, a.TeilKennzeichnung AS ArtikelTeilekennzeichnung, a.Versorgungsnummer AS ArtikelVersorgungsnumer, li.Name AS LieferantName
FROM Werkzeug w LEFT JOIN Artikel a ON a.idArtikel = w.Artikel LEFT JOIN Lieferant li ON li.idLieferant = w.LagerLieferant;

CREATE VIEW vZeichnung AS
SELECT z.*, a.Bezeichnung AS ArtikelBezeichnung, a.TeilKennzeichnung AS ArtikelTeilekennzeichnung, a.Versorgungsnummer AS ArtikelVersorgungsnumer
FROM Zeichnung z LEFT JOIN Artikel a ON a.idArtikel = z.Artikel;

CREATE VIEW vKalkulation AS
SELECT k.*, m.Bezeichnung AS MengeneinheitBezeichnung, s.Kuerzel, s.Satz
FROM Kalkulation k LEFT JOIN Mengeneinheit m ON m.idMengeneinheit = k.Mengeneinheit LEFT JOIN MwSt s ON s.Kuerzel = k.MwSt;

CREATE VIEW vAngebot AS
SELECT a.*, ap.Bezeichnung AS AnsprechpartnerBezeichnung, k.Name AS KundenName,
  (SELECT COUNT(*) FROM AngebotAuftragPosition p JOIN AngebotPositionLieferantenAnfrage la ON la.AngebotAuftragPosition = p.idAngebotAuftragPosition WHERE p.Angebot = a.idAngebot) AS LieferantenAnfragenAnzahl,
  (SELECT COUNT(*) FROM AngebotAuftragPosition p WHERE p.Angebot = a.idAngebot AND p.ChildOf IS NULL) AS PositionCountMainPositions,
  (SELECT COUNT(*) FROM AngebotAuftragPosition p WHERE p.Angebot = a.idAngebot AND p.ChildOf IS NOT NULL) AS PositionCountChildPositions
FROM Angebot a LEFT JOIN Kunde k ON k.idKunde = a.Kunde LEFT JOIN Ansprechpartner ap ON ap.idAnsprechpartner = a.idAnsprechpartner;

CREATE VIEW vAuftrag AS
SELECT a.*, ap.Bezeichnung AS AnsprechpartnerBezeichnung, k.Name AS KundeName,
  (SELECT MIN(p.ExcpectedDateOfDelivery) FROM AngebotAuftragPosition p WHERE p.Auftrag = a.idAuftrag) AS FirstDeliveryExpectedOn,
  (SELECT MAX(p.ExcpectedDateOfDelivery) FROM AngebotAuftragPosition p WHERE p.Auftrag = a.idAuftrag) AS LastDeliveryExpectedOn,
  (SELECT COUNT(*) FROM AngebotAuftragPosition p WHERE p.Auftrag = a.idAuftrag AND p.ChildOf IS NULL) AS PositionCountMainPositions,
  (SELECT COUNT(*) FROM AngebotAuftragPosition p WHERE p.Auftrag = a.idAuftrag AND p.ChildOf IS NOT NULL) AS PositionCountChildPositions
FROM Auftrag a LEFT JOIN Kunde k ON k.idKunde = a.Kunde LEFT JOIN Ansprechpartner ap ON ap.idAnsprechpartner = a.idAnsprechpartner;

CREATE VIEW vAngebotAuftragPosition AS
SELECT p.*, a.Bezeichnung AS ArtikelBezeichnung, a.TeilKennzeichnung AS ArtikelTeilekennzeichnung, a.Versorgungsnummer AS ArtikelVersorgungsnumer, li.Name AS LieferantName
FROM AngebotAuftragPosition p LEFT JOIN Artikel a ON a.idArtikel = p.Artikel LEFT JOIN Lieferant li ON li.idLieferant = p.Lieferant;

CREATE VIEW vAngebotPositionLieferantenAnfrage AS
SELECT la.*, an.FaelligAm, li.Name AS LieferantName
FROM AngebotPositionLieferantenAnfrage la
  LEFT JOIN AngebotAuftragPosition p ON p.idAngebotAuftragPosition = la.AngebotAuftragPosition
  LEFT JOIN Angebot an ON an.idAngebot = p.Angebot
  LEFT JOIN Lieferant li ON li.idLieferant = la.Lieferant;

CREATE VIEW vBestellung AS
SELECT b.*, au.AngebotAuftragNummer, li.Name AS LieferantName
FROM Bestellung b LEFT JOIN Auftrag au ON au.idAuftrag = b.Auftrag LEFT JOIN Lieferant li ON li.idLieferant = b.Lieferant;

CREATE VIEW vBestellungPosition AS
SELECT bp.*, a.Bezeichnung AS ARtBez, a.TeilKennzeichnung AS ARtTKZ, a.Versorgungsnummer AS ARtVNum,
  g.Text AS GutePruefeungKurzbeschreibung, m.Bezeichnung AS MengeneinheitBezeichnung
FROM BestellungPosition bp
  LEFT JOIN Artikel a ON a.idArtikel = bp.Artikel
  LEFT JOIN Guetepruefung g ON g.Bezeichnung = bp.Guetepruefung
  LEFT JOIN Mengeneinheit m ON m.idMengeneinheit = bp.Mengeneinheit;

CREATE VIEW vLieferschein AS
SELECT l.*, au.AngebotAuftragNummer, k.Name AS KundeName, v.Bezeichnung AS VersandartBezeichnung
FROM Lieferschein l LEFT JOIN Auftrag au ON au.idAuftrag = l.Auftrag LEFT JOIN Kunde k ON k.idKunde = l.Kunde LEFT JOIN Versandarten v ON v.idVersandarten = l.idVersandarten;

CREATE VIEW vLieferscheinposition AS
SELECT lp.*, p.Artikel, a.Bezeichnung AS ARtBez, a.TeilKennzeichnung AS ARtTKZ, a.Versorgungsnummer AS ARtVNum,
  k.Menge AS MengeMax, m.Bezeichnung AS MengeneinheitBezeichnung
FROM Lieferscheinposition lp
  LEFT JOIN AngebotAuftragPosition p ON p.idAngebotAuftragPosition = lp.AngebotAuftragPosition
  LEFT JOIN Artikel a ON a.idArtikel = p.Artikel
  LEFT JOIN Kalkulation k ON k.idKalkulation = p.Kalkulation
  LEFT JOIN Mengeneinheit m ON m.idMengeneinheit = lp.Mengeneinheit;

CREATE VIEW vRechnung AS
SELECT r.*, au.AngebotAuftragNummer, k.Name AS KundeName
FROM Rechnung r LEFT JOIN Auftrag au ON au.idAuftrag = r.Auftrag LEFT JOIN Kunde k ON k.idKunde = r.Kunde;

CREATE VIEW vRechnungsposition AS
SELECT rp.*, a.Bezeichnung AS ARtBez, a.TeilKennzeichnung AS ARtTKZ, a.Versorgungsnummer AS ARtVNum, li.Name AS LieferantName
FROM Rechnungsposition rp LEFT JOIN Artikel a ON a.idArtikel = rp.Artikel LEFT JOIN Lieferant li ON li.idLieferant = rp.Lieferant;

CREATE VIEW vEingangsRechnung AS
SELECT e.*, ks.Bezeichnung AS KostenstelleName, li.Name AS LieferantName
FROM EingangsRechnung e LEFT JOIN Kostenstelle ks ON ks.idKostenstelle = e.idKostenstelle LEFT JOIN Lieferant li ON li.idLieferant = e.idLieferant;

CREATE VIEW vMaterialbeistellung AS
SELECT mb.*, au.AngebotAuftragNummer, li.Name AS LieferantName
FROM Materialbeistellung mb LEFT JOIN Auftrag au ON au.idAuftrag = mb.Auftrag LEFT JOIN Lieferant li ON li.idLieferant = mb.Lieferant;

CREATE VIEW vMaterialbeistellungPosition AS
SELECT mp.*, p.Artikel AS ArtikelID, a.Bezeichnung AS ArtikelBezeichnung, a.TeilKennzeichnung AS ArtikelTeilekennzeichnung,
  a.Versorgungsnummer AS ArtikelVersorgungsnumer, k.Menge AS MengeMax, m.Bezeichnung AS MengeneinheitBezeichnung, w.Bezeichnung AS Werkzeugname
FROM MaterialbeistellungPosition mp
  LEFT JOIN AngebotAuftragPosition p ON p.idAngebotAuftragPosition = mp.AngebotAuftragPosition
  LEFT JOIN Artikel a ON a.idArtikel = p.Artikel
  LEFT JOIN Kalkulation k ON k.idKalkulation = p.Kalkulation
  LEFT JOIN Mengeneinheit m ON m.idMengeneinheit = mp.Mengeneinheit
  LEFT JOIN Werkzeug w ON w.idWerkzeug = mp.Werkzeug;

CREATE VIEW vWarenbegleitschein AS
SELECT wb.*, p.Artikel AS ArtikelID, a.Bezeichnung AS ArtikelBezeichnung, a.TeilKennzeichnung AS ArtikelTeilekennzeichnung,
  a.Versorgungsnummer AS ArtikelVersorgungsnumer, au.AngebotAuftragNummer, p.Auftrag AS AuftragID
FROM Warenbegleitschein wb
  LEFT JOIN AngebotAuftragPosition p ON p.idAngebotAuftragPosition = wb.AngebotAuftragPosition
  LEFT JOIN Artikel a ON a.idArtikel = p.Artikel
  LEFT JOIN Auftrag au ON au.idAuftrag = p.Auftrag;
