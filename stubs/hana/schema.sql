-- Stand-in for the company database (HANA) on PostgreSQL: only the client's system tables and columns
-- that src/ and the stand-ins query, and the HANA functions they use. Names are lowercase; the dialect
-- proxy (proxy.py) lowercases quoted identifiers, so "OADM"."DecSep" and unquoted OADM.DecSep both fit.

CREATE TABLE dummy (dummy VARCHAR(1));
INSERT INTO dummy VALUES ('X');

CREATE FUNCTION ifnull(anyelement, anyelement) RETURNS anyelement AS 'SELECT COALESCE($1, $2)' LANGUAGE SQL IMMUTABLE;

-- company administration: name and number, date and money formats
CREATE TABLE oadm (
    compnyname VARCHAR(100),
    decsep VARCHAR(1),
    thoussep VARCHAR(1),
    sumdec SMALLINT,
    pricedec SMALLINT,
    percentdec SMALLINT,
    datesep VARCHAR(1),
    dateformat VARCHAR(1),
    timeformat VARCHAR(1),
    curonright VARCHAR(1),
    maincurncy VARCHAR(3)
);

-- installation: version and the key licences are issued for
CREATE TABLE cinf (version INTEGER, installkey VARCHAR(20));

-- users; the stand-in checks the password itself
CREATE TABLE ousr (userid INTEGER PRIMARY KEY, user_code VARCHAR(25) UNIQUE, u_name VARCHAR(155), password VARCHAR(100));

-- user tables and user fields with their valid values, as the DI records them
CREATE TABLE outb (tablename VARCHAR(20) PRIMARY KEY, descr VARCHAR(30), tbltype INTEGER);
CREATE TABLE cufd (
    tableid CHAR(20),
    fieldid INTEGER,
    aliasid VARCHAR(18),
    descr VARCHAR(30),
    typeid INTEGER,
    edittype INTEGER,
    editsize INTEGER,
    dflt VARCHAR(254),
    "notnull" VARCHAR(1),
    rtable VARCHAR(20),
    PRIMARY KEY (tableid, fieldid)
);
CREATE TABLE ufd1 (tableid CHAR(20), fieldid INTEGER, indexid INTEGER, fldvalue VARCHAR(254), descr VARCHAR(254));

-- business partners, their addresses and contact persons
CREATE TABLE ocrd (cardcode VARCHAR(15) PRIMARY KEY, cardname VARCHAR(100), billtodef VARCHAR(50), shiptodef VARCHAR(50), cntctprsn VARCHAR(90));
CREATE TABLE crd1 (
    cardcode VARCHAR(15),
    address VARCHAR(50),
    adrestype VARCHAR(1),
    street VARCHAR(100),
    streetno VARCHAR(100),
    block VARCHAR(100),
    zipcode VARCHAR(20),
    city VARCHAR(100),
    county VARCHAR(100),
    state VARCHAR(3),
    country VARCHAR(3),
    address2 VARCHAR(50),
    address3 VARCHAR(50),
    building VARCHAR(100),
    PRIMARY KEY (cardcode, address, adrestype)
);
CREATE TABLE ocpr (cardcode VARCHAR(15), name VARCHAR(90), firstname VARCHAR(50), middlename VARCHAR(50), lastname VARCHAR(50), position VARCHAR(90), title VARCHAR(10));

-- countries, their states and address formats
CREATE TABLE ocry (code VARCHAR(3) PRIMARY KEY, name VARCHAR(100), addrformat VARCHAR(20));
CREATE TABLE ocst (code VARCHAR(3), country VARCHAR(3), name VARCHAR(100));
CREATE TABLE oadf (code VARCHAR(20) PRIMARY KEY, format TEXT);
