-- Stand-in for the company database (HANA) on PostgreSQL: only the client's system tables and columns
-- that src/ and the stand-ins query, and the HANA functions they use. Names are written as the client
-- has them; PostgreSQL folds them to lowercase, the dialect proxy (proxy.py) lowercases quoted
-- identifiers, so "OADM"."DecSep" and unquoted OADM.DecSep both fit, and gives result columns back the
-- case written here.

CREATE TABLE DUMMY (DUMMY VARCHAR(1));
INSERT INTO DUMMY VALUES ('X');

CREATE FUNCTION IFNULL(anyelement, anyelement) RETURNS anyelement AS 'SELECT COALESCE($1, $2)' LANGUAGE SQL IMMUTABLE;
CREATE DOMAIN NVARCHAR AS VARCHAR;

-- company administration: name and number, date and money formats
CREATE TABLE OADM (
    CompnyName VARCHAR(100),
    DecSep VARCHAR(1),
    ThousSep VARCHAR(1),
    SumDec SMALLINT,
    PriceDec SMALLINT,
    PercentDec SMALLINT,
    DateSep VARCHAR(1),
    DateFormat VARCHAR(1),
    TimeFormat VARCHAR(1),
    CurOnRight VARCHAR(1),
    MainCurncy VARCHAR(3)
);

-- installation: version and the key licences are issued for
CREATE TABLE CINF (Version INTEGER, InstallKey VARCHAR(20));

-- users; the stand-in checks the password itself
CREATE TABLE OUSR (USERID INTEGER PRIMARY KEY, USER_CODE VARCHAR(25) UNIQUE, U_NAME VARCHAR(155), PASSWORD VARCHAR(100));

-- user tables and user fields with their valid values, as the DI records them
CREATE TABLE OUTB (TableName VARCHAR(20) PRIMARY KEY, Descr VARCHAR(30), TblType INTEGER);
CREATE TABLE CUFD (
    TableID VARCHAR(20),
    FieldID INTEGER,
    AliasID VARCHAR(18),
    Descr VARCHAR(30),
    TypeID INTEGER,
    EditType INTEGER,
    EditSize INTEGER,
    Dflt VARCHAR(254),
    "notnull" VARCHAR(1),
    RTable VARCHAR(20),
    PRIMARY KEY (TableID, FieldID)
);
CREATE TABLE UFD1 (TableID VARCHAR(20), FieldID INTEGER, IndexID INTEGER, FldValue VARCHAR(254), Descr VARCHAR(254));

-- business partners, their addresses and contact persons
CREATE TABLE OCRD (CardCode VARCHAR(15) PRIMARY KEY, CardName VARCHAR(100), BillToDef VARCHAR(50), ShipToDef VARCHAR(50), CntctPrsn VARCHAR(90));
CREATE TABLE CRD1 (
    CardCode VARCHAR(15),
    Address VARCHAR(50),
    AdresType VARCHAR(1),
    Street VARCHAR(100),
    StreetNo VARCHAR(100),
    Block VARCHAR(100),
    ZipCode VARCHAR(20),
    City VARCHAR(100),
    County VARCHAR(100),
    State VARCHAR(3),
    Country VARCHAR(3),
    Address2 VARCHAR(50),
    Address3 VARCHAR(50),
    Building VARCHAR(100),
    PRIMARY KEY (CardCode, Address, AdresType)
);
CREATE TABLE OCPR (CardCode VARCHAR(15), Name VARCHAR(90), FirstName VARCHAR(50), MiddleName VARCHAR(50), LastName VARCHAR(50), Position VARCHAR(90), Title VARCHAR(10));

-- countries, their states and address formats
CREATE TABLE OCRY (Code VARCHAR(3) PRIMARY KEY, Name VARCHAR(100), AddrFormat VARCHAR(20));
CREATE TABLE OCST (Code VARCHAR(3), Country VARCHAR(3), Name VARCHAR(100));
CREATE TABLE OADF (Code VARCHAR(20) PRIMARY KEY, Format TEXT);
