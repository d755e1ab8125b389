-- The stand-in company's own data: its settings, one user and one business partner with an address.
INSERT INTO oadm VALUES ('Belrelio Demo AG', '.', '''', 2, 2, 2, '.', '3', '1', 'N', 'CHF');
INSERT INTO cinf VALUES (930000, 'DEMO-0000-0001');
INSERT INTO ousr VALUES (1, 'manager', 'Manager', 'manager');

INSERT INTO ocry VALUES ('CH', 'Switzerland', 'CH');
INSERT INTO ocst VALUES ('ZH', 'CH', 'Zurich');
INSERT INTO oadf VALUES ('CH', '$1 $T$N$3 $2$N$6[D]');
INSERT INTO ocrd VALUES ('C0001', 'Muster AG', 'Office', 'Office', 'Hans Muster');
INSERT INTO crd1 VALUES ('C0001', 'Office', 'B', 'Bahnhofstrasse', '1', '', '8001', 'Zurich', '', 'ZH', 'CH', '', '', '');
INSERT INTO ocpr VALUES ('C0001', 'Hans Muster', 'Hans', '', 'Muster', 'CEO', 'Mr.');
