INSERT INTO tagok (Tipus, Nev, letrehozva, torolve) VALUES (1, N'Kovács Ödön', '2020-01-01', NULL);
INSERT INTO tagok (Tipus, Nev, letrehozva, torolve) VALUES (0, N'Énekkar', '2020-01-01', '2020-01-01');
INSERT INTO tagok (Tipus, Nev, letrehozva, torolve) VALUES (0, N'Túrázók', '2020-01-01', '2020-01-01');
INSERT INTO tagok (Tipus, Nev, letrehozva, torolve) VALUES (0, N'Sakkör', '2020-01-01', '2020-01-01');
INSERT INTO tagok (Tipus, Nev, letrehozva, torolve) VALUES (0, N'Régi klub', '2020-01-01', '2023-05-01');
INSERT INTO csoporttagok (CSID, ID) VALUES (2, 1);
GO
