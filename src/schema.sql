-- BridaTra database (the Access tables and saved queries), for SQLite through the System.Data.OleDb
-- stand-in: sqlite3 data/BridaTra.db < src/schema.sql
-- Declared types give the values' types: INTEGER = Long (Int32), BIGINT = Int64, DOUBLE, TEXT,
-- DATETIME (text yyyy-MM-dd[ HH:mm:ss], read as DateTime), BOOLEAN = Yes/No (default No).
-- The temp tables keep the OCR text as read, so their dates and amounts are TEXT.

CREATE TABLE Invoices (
  ID INTEGER PRIMARY KEY AUTOINCREMENT,
  RechnungsNummer TEXT,
  SAPNummer TEXT,
  Datum DATETIME,
  Bestellnummer TEXT,
  Kostenstelle INTEGER,
  NettoSumme DOUBLE,
  Discount DOUBLE DEFAULT 0,
  NettoSummeDoc DOUBLE,
  AvisNummer BIGINT,
  Aviswert DOUBLE,
  Kontoauszug DATETIME,
  RechnungNrHI TEXT,
  RechnungNrALD TEXT,
  TrackerDBSync BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE InvoicesTemp (
  ID INTEGER PRIMARY KEY AUTOINCREMENT,
  SourceFilePath TEXT,
  InvNummer TEXT,
  SAPNummer TEXT,
  Datum TEXT,
  Bestellnummer TEXT,
  Kostenstelle TEXT,
  NettoSumme TEXT,
  IsValidated BOOLEAN NOT NULL DEFAULT 0,
  IsUpdated BOOLEAN NOT NULL DEFAULT 0,
  Discount DOUBLE
);

CREATE TABLE Bookings (
  ID INTEGER PRIMARY KEY AUTOINCREMENT,
  AvisNummer BIGINT,
  RechnungsNummer TEXT,
  Datum DATETIME,
  Avissumme DOUBLE,
  Kontoauszug DATETIME,
  InvoiceUpdated BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE BookingsTemp (
  ID INTEGER PRIMARY KEY AUTOINCREMENT,
  SourceFilePath TEXT,
  RefNummer BIGINT,
  RechnungsNummerHI TEXT,
  Datum TEXT,
  Transfersumme TEXT,
  PageNumber INTEGER,
  IsValid BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE IBLBuchung (
  ID INTEGER PRIMARY KEY AUTOINCREMENT,
  Rechnungsnummer TEXT,
  InvoiceDate DATETIME,
  SchuldnerKS INTEGER,
  EmpfaengerKS INTEGER,
  Amount DOUBLE,
  Booked BOOLEAN NOT NULL DEFAULT 0,
  BookedDate DATETIME
);

-- Internal invoice numbers per year, month and cost centre ('ALD' for the cost centres 100-200).
CREATE TABLE InvoiceInternalMap (
  ID INTEGER PRIMARY KEY AUTOINCREMENT,
  [Year] INTEGER,
  [Month] INTEGER,
  CostCenter TEXT,
  RechnungNrHI INTEGER,
  RechnungNrALD INTEGER,
  UNIQUE ([Year], [Month], CostCenter)
);

CREATE VIEW InvoicesCalc AS
SELECT Invoices.*, NettoSumme * 1.19 AS BruttoSumme FROM Invoices;

-- One row per invoice; the cost centres 100-200 report as the group 'Drararen' and their share is
-- also the ALD one.
CREATE VIEW InvoiceAnlegenNrView AS
SELECT i.RechnungsNummer, i.SAPNummer, i.Datum, i.Kostenstelle, i.NettoSumme,
  i.NettoSumme * 1.19 AS BruttoSumme, i.Kontoauszug, i.RechnungNrHI,
  CASE WHEN i.Kostenstelle BETWEEN 100 AND 200 THEN 'Drararen' ELSE CAST(i.Kostenstelle AS TEXT) END AS ReportGroup,
  i.NettoSumme AS NettoHI,
  CASE WHEN i.Kostenstelle BETWEEN 100 AND 200 THEN i.NettoSumme ELSE 0.0 END AS NettoALD,
  i.NettoSumme * 1.19 AS BruttoHI,
  CASE WHEN i.Kostenstelle BETWEEN 100 AND 200 THEN i.NettoSumme * 1.19 ELSE 0.0 END AS BruttoALD,
  m.RechnungNrHI AS RechNrHi, m.RechnungNrALD AS RechNrALD
FROM Invoices i LEFT JOIN InvoiceInternalMap m
  ON m.[Year] = CAST(strftime('%Y', i.Datum) AS INTEGER) AND m.[Month] = CAST(strftime('%m', i.Datum) AS INTEGER)
  AND m.CostCenter = CASE WHEN i.Kostenstelle BETWEEN 100 AND 200 THEN 'ALD' ELSE CAST(i.Kostenstelle AS TEXT) END;
